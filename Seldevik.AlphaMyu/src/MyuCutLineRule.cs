using System;
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    /// <summary>
    /// Cut line rule; Gtyp, GPos and Pos take the integer codes listed beside them.
    /// </summary>
    public class MyuCutLineRule : MyuElement
    {
        public int Gtyp { get; set; } // 방식 타입( 지퍼 1 스냅 2 벨트 3 레이스 4 콘트라스트 5 , 라인 6 )
        public int GPos { get; set; } // 방식 위치 ( 정배치 1 역배치 2 )
        public int Pos { get; set; } // 위치   1 왼쪽 2 오른쪽
        public double OrgX { get; set; } // 시원점
        public double OrgY { get; set; }
        public double MidX { get; set; }
        public string Name { get; set; }
        public int Type { get; set; } // 방식 (SewLineType)
        public double X { get; set; }
        public double Y { get; set; }

        private ObservableCollection<MyuPitch> pitches;
        public ObservableCollection<MyuPitch> Pitches
        {
            get
            {
                // Pitches is created on first read, so it is never null and always the same list.
                if (pitches == null)
                {
                    pitches = new ObservableCollection<MyuPitch>();
                }
                return pitches;
            }
        }
    }
}
