/*
 * Holds the display state of one view: a list of enabled flags, a scale, a centre point, and a set
 * of integers and flags that track a size selection by row, column, start, end and current index.
 * It is a plain class rather than an ObservableObject, so none of its setters raise change
 * notifications. Every value is stored exactly as given; nothing here ties the indices to
 * SizeEnableds or keeps them in range.
 */
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuView
    {
        #region Field

        /// <summary>
        /// Created on the first read of SizeEnableds and reused afterwards.
        /// </summary>
        private ObservableCollection<bool> _SizeEnableds;
        /// <summary>
        /// Starts at 0.0 until assigned; nothing here substitutes a default of 1.
        /// </summary>
        private double _Scale;
        private double _CenterX;
        private double _CenterY;
        private int _CurSizeRowIdx;
        private int _curSizeColIdx;
        private int _sizeStart;
        private int _sizeEnd;
        private bool _sizeIsRow;
        private int _sizeIdx;
        private int _sizeCur;
        private bool _auxLine;

        #endregion // Field

        #region Property
        
        public ObservableCollection<bool> SizeEnableds
        {
            get
            {
                if (_SizeEnableds == null)
                {
                    _SizeEnableds = new ObservableCollection<bool>();
                }

                return _SizeEnableds;
            }
        }

        public double Scale
        {
            get
            {
                return _Scale;
            }
            set
            {
                _Scale = value;
            }
        }

        public double CenterX
        {
            get
            {
                return _CenterX;
            }
            set
            {
                _CenterX = value;
            }
        }

        public double CenterY
        {
            get
            {
                return _CenterY;
            }
            set
            {
                _CenterY = value;
            }
        }

        public int CurSizeRowIdx
        {
            get
            {
                return _CurSizeRowIdx;
            }
            set
            {
                _CurSizeRowIdx = value;
            }
        }

        /// <summary>
        /// Integer fields default to 0, so an unset view reports row and column index 0.
        /// </summary>
        public int curSizeColIdx
        {
            get
            {
                return _curSizeColIdx;
            }
            set
            {
                _curSizeColIdx = value;
            }
        }

        public int sizeStart
        {
            get
            {
                return _sizeStart;
            }
            set
            {
                _sizeStart = value;
            }
        }
        
        public int sizeEnd
        {
            get
            {
                return _sizeEnd;
            }
            set
            {
                _sizeEnd = value;
            }
        }

        /// <summary>
        /// isSizeRow reads and writes _sizeIsRow; the property and field names differ in word
        /// order.
        /// </summary>
        public bool isSizeRow
        {
            get
            {
                return _sizeIsRow;
            }
            set
            {
                _sizeIsRow = value;
            }
        }

        public int sizeIdx
        {
            get
            {
                return _sizeIdx;
            }
            set
            {
                _sizeIdx = value;
            }
        }

        /// <summary>
        /// sizeCur and sizeIdx are independent fields; setting one does not update the other.
        /// </summary>
        public int sizeCur
        {
            get
            {
                return _sizeCur;
            }
            set
            {
                _sizeCur = value;
            }
        }

        /// <summary>
        /// A plain flag that defaults to false; nothing in this class reads it.
        /// </summary>
        public bool auxLine
        {
            get
            {
                return _auxLine;
            }
            set
            {
                _auxLine = value;
            }
        }

        #endregion // Property
    }
}
