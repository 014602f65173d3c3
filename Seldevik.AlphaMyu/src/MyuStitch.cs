/*
 * Holds one stitch: an id, its line segments, a color, a vertical flag and two end points X1,Y1
 * and X2,Y2. Only Id raises PropertyChanged, and only on change; Lines is created on first read
 * and filled in place.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuStitch : ObservableObject
    {
        #region Field

        private int _Id;
        private ObservableCollection<MyuLine> _Lines;

        #endregion // Field

        #region Property
        
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                if (_Lines == null)
                {
                    _Lines = new ObservableCollection<MyuLine>();
                }

                return _Lines;
            }
        }

        /// <summary>
        /// Plain auto-properties: writes here raise no PropertyChanged even though Id does.
        /// </summary>
        public int Color { get; set; }
        public bool IsVertical { get; set; }
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        #endregion
    }
}
