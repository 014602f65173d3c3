/*
 * Describes one sewing line: an integer source id, a reverse flag and the line segments that make
 * it up. The setters store only changed values without notifying, and Lines is created on first
 * read and then filled in place, since it has no setter.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuSewLine : ObservableObject
    {
        #region Field

        private int _SrcId;
        private bool _Reverse;
        private ObservableCollection<MyuLine> _Lines;

        #endregion // Field

        #region Property

        public int SrcId
        {
            get
            {
                return _SrcId;
            }
            set
            {
                if (_SrcId != value)
                {
                    _SrcId = value;
                }
            }
        }

        public bool Reverse
        {
            get
            {
                return _Reverse;
            }
            set
            {
                if (_Reverse != value)
                {
                    _Reverse = value;
                }
            }
        }

        /// <summary>
        /// Returns the same list on every read; callers add or remove segments on it directly.
        /// </summary>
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

        #endregion // Property
    }
}
