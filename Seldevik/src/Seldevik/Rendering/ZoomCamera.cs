using System;
using System.Windows;
using System.Windows.Media;


namespace Seldevik.Rendering {
  public class ZoomCamera : ICamera
  {
    public ZoomCamera()
    {
      Scale = 1.0;
      LookAt = default(Point);
      ViewOrign = new Point(0.5, 0.5);
    }

    public double Scale { get; private set; }
    public Point LookAt { get; private set; }
    /// <summary>
    /// A fraction of the view size, not pixels: (0.5, 0.5) is the view centre, and it is multiplied
    /// by the view size in GetTransform.
    /// </summary>
    public Point ViewOrign { get; set; }
    public bool IsMeet { get; private set; } = false;

    public Transform GetTransform(Size viewSize, Rect worldRect)
    {
      // 월드와 뷰가 일치된 상태라면..
      if (IsMeet) {
        // 최초 배치 행렬
        var c = viewSize.Center();

        // 불러온 그림 전체 씬을 기준으로
        var wc = worldRect.Center(); // 중심점

        // 확대 배율 조정
        var rx = viewSize.Width / worldRect.Width; // 폭에 따른 배율
        var ry = viewSize.Height / worldRect.Height; // 높이에 따른 배율
        // The smaller ratio keeps the whole drawing inside the view. For an 800x600 view and a
        // 400x400 drawing, rx is 2 and ry is 1.5, so s is 1.5.
        var s = Math.Min(rx, ry); // 둘 중 작은것은 씬이 뷰포트를 벗어나지 않는 최대 배율

        // 스케일 고정
        Scale = s;

        // 씬의 중심을 어디에 둘것인지 및 배치운동 행렬 연산
        LookAt = wc;

        // Order matters: move LookAt to the origin, scale about it, then place it at the view
        // centre, so the world centre lands mid-view.
        return new TransformGroup {
          Children = { 
            new TranslateTransform(-LookAt.X, -LookAt.Y), // ①
            new ScaleTransform(s, s), // ②
            new TranslateTransform(c.X, c.Y) // ③
          }
        };
      }

      // 합쳐진 트랜스폼 오리진 연산
      var ox = viewSize.Width * ViewOrign.X;
      // Outside fit mode, LookAt is drawn at this spot, which makes a pan keep the grabbed world
      // point under the pointer.
      var oy = viewSize.Height * ViewOrign.Y;

      // 카메라 자체의 행렬 연산
      return new TransformGroup {
        Children = { 
          new TranslateTransform(-LookAt.X, -LookAt.Y), // ①
          new ScaleTransform(Scale, Scale), // ②
          new TranslateTransform(ox, oy) // ③
        }
      };
    }

    public void ZoomIn()
    {
      // 일치 상태를 해제하고..
      if((IsMeet = false) == false) {
        // 현재 배율을 5/3 배하여, 보고있는 중심점을 확대
        Scale *= 5.0 / 3.0;

        // 카메라가 변경됨을 발생
        RaiseChanged();
      }
    }

    public void ZoomOut()
    {
      // 일치 상태를 해제하고..
      if ((IsMeet = false) == false) {
        // 현재 배율을 3/5 배하여, 보고있는 중심점을 축소
        Scale *= 3.0 / 5.0;

        // 카메라가 변경됨을 발생
        RaiseChanged();
      }
    }

    public void ZoomIn(Point view, Point world)
    {
      // 일치 상태를 해제하고..
      if ((IsMeet = false) == false) {
        // 현재 배율을 5/3 배하여, 마우스 커서 좌표를 확대
        Scale *= 5.0 / 3.0;

        // 마우스 위치를 보는 중점으로 지정
        LookAt = world;

        // 카메라가 변경됨을 발생
        RaiseChanged();
      }
    }

    public void ZoomOut(Point view, Point world)
    {
      // 일치 상태를 해제하고..
      if ((IsMeet = false) == false) {
        // 현재 배율을 3/5 배하여, 마우스 커서 좌표를 축소
        Scale *= 3.0 / 5.0;

        //마우스 위치를 보는 중점으로 지정
        LookAt = world;

        // 카메라가 변경됨을 발생
        RaiseChanged();
      }
    }

    public bool CanPan()
    {
      // 팬은 부모에서 중클릭 할때만 발동하므로, 항상 true
      return true;
    }

    public void Pan(Point view, Point world)
    {
      //마우스 위치를 보는 중점으로 지정
      LookAt = world;

      // 일치 상태를 해제
      IsMeet = false;

      // 계산된 뷰 포인트 지정
      ViewOrign = view;

      // 카메라가 변경됨을 발생
      RaiseChanged();
    }

    /// <summary>
    /// Raises Changed only when entering fit mode; the actual fit is computed on the next
    /// GetTransform call.
    /// </summary>
    public void Meet()
    {
      // 아직 일치 상태가 아니라면..
      if (IsMeet == false) {
        // 일치된 상태로 변경
        IsMeet = true;

        // 카메라가 변경됨을 발생
        RaiseChanged();
      }
    }

    // ICamera 인터페이스의 Changed event를 지원하기 위해 감시 패턴 구현
    public event EventHandler Changed;
    protected void RaiseChanged()
    {
      if (Changed != null)
        Changed(this, EventArgs.Empty); // 리스너에게 카메라가 변경되었음을 알림
    }

    public void ZoomIn(Point view)
    {
    }

    public void ZoomOut(Point view)
    {
    }
  }

}
