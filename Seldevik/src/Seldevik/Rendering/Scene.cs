using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Seldevik.Rendering {
  public abstract class Scene
  {
    public abstract void Render(WriteableBitmap buffer, Size viewSize);

    // Scene의 Changed event를 지원하기 위해 감시 패턴 구현
    public event EventHandler Changed;
    
    protected void RaiseChanged()
    {
      if (Changed != null)
        Changed(this, EventArgs.Empty); // 리스너에게 씬이 변경되었음을 알림
    }

    /// <summary>
    /// Scene의 배치 상태 변경을 알림
    /// </summary>
    public void Invalidate()
    {
      // Listeners are told to redraw. No state changes here; it only forwards the change notice.
      RaiseChanged();
    }
  }
}
