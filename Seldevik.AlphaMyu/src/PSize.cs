/*
 * Describes a size table: row names, column names, and a list of cells, each cell holding a row, a
 * column and an integer value. MyuSize also stores a last index and a master row and column. The
 * three lists are created on first read and filled in place; the helper classes are plain holders
 * with public setters. Nothing here checks that a cell's row or column falls within RowNames or
 * ColNames, or that LastIndex or the master indices match the lists.
 */
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuSize
    {
        #region Field

        /// <summary>
        /// Stored as given and not derived from Indexes.Count.
        /// </summary>
        private int _LastIndex;
        /// <summary>
        /// MasterRow and MasterCol default to 0, which an unset table cannot tell apart from an
        /// explicit row or column 0.
        /// </summary>
        private int _MasterRow;
        private int _MasterCol;
        private ObservableCollection<MyuSizeIndex> _Indexes;
        private ObservableCollection<MyuSizeColName> _ColNames;
        private ObservableCollection<MyuSizeRowName> _RowNames;

        #endregion // Field

        #region Property

        public int LastIndex
        {
            get
            {
                return _LastIndex;
            }
            set
            {
                _LastIndex = value;
            }
        }

        public int MasterRow
        {
            get
            {
                return _MasterRow;
            }
            set
            {
                _MasterRow = value;
            }
        }

        public int MasterCol
        {
            get
            {
                return _MasterCol;
            }
            set
            {
                _MasterCol = value;
            }
        }

        public ObservableCollection<MyuSizeIndex> Indexes
        {
            get
            {
                if (_Indexes == null)
                {
                    _Indexes = new ObservableCollection<MyuSizeIndex>();
                }

                return _Indexes;
            }
        }

        public ObservableCollection<MyuSizeColName> ColNames
        {
            get
            {
                if (_ColNames == null)
                {
                    _ColNames = new ObservableCollection<MyuSizeColName>();
                }

                return _ColNames;
            }
        }

        public ObservableCollection<MyuSizeRowName> RowNames
        {
            get
            {
                if (_RowNames == null)
                {
                    _RowNames = new ObservableCollection<MyuSizeRowName>();
                }

                return _RowNames;
            }
        }

        #endregion // Property
    }

    /// <summary>
    /// Holds one column heading; its empty constructor leaves name null.
    /// </summary>
    public class MyuSizeColName
    {
        #region Field

        private string _Name;

        #endregion // Field

        #region Property

        public MyuSizeColName()
        {
        }

        public string name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        #endregion // Property
    }

    /// <summary>
    /// One cell of the table, keyed by row and col; nothing prevents two entries with the same
    /// pair.
    /// </summary>
    public class MyuSizeIndex
    {
        #region Field

        private int _Row;
        private int _Col;
        private int _Value;

        #endregion // Field

        #region Property

        public MyuSizeIndex()
        {
        }
    
        public int row
        {
            get
            {
                return _Row;
            }
            set
            {
                _Row = value;
            }
        }

        public int col
        {
            get
            {
                return _Col;
            }
            set
            {
                _Col = value;
            }
        }

        public int value
        {
            get
            {
                return _Value;
            }
            // Inside this setter, value is the implicit setter parameter, not the property named
            // value, so this stores the incoming number.
            set
            {
                _Value = value;
            }
        }

        #endregion // Property
    }

    /// <summary>
    /// Same shape as MyuSizeColName, kept as a separate type for row headings.
    /// </summary>
    public class MyuSizeRowName
    {
        #region Field

        private string _Name;

        #endregion // Field

        #region Property

        public MyuSizeRowName()
        {
        }

        public string name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        #endregion // Property

    }
}
