/*
 * Holds the data for one seam width: a type string, two width values, and four collections of
 * source ids, width labels and lines that callers fill in place. Each collection getter creates
 * its list on first read and returns that same instance afterwards, so the fields stay null only
 * until the first access. The scalar setters skip the store when the value is unchanged and raise
 * no property-change notification.
 */
using System;
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuSeamWidth : ObservableObject
    {
        #region Field

        private ObservableCollection<MyuSrcId> _SrcIDs = null;
        private string _Type;
        private double _Width1;
        private double _Width2;
        private ObservableCollection<MyuText> _WidthTexts = null;
        private ObservableCollection<MyuLine> _Lines = null;
        private ObservableCollection<MyuLine> _SeamSrcLines = null;

        #endregion // Field

        #region Property

        public ObservableCollection<MyuSrcId> SrcIDs
        {
            get
            {
                if (_SrcIDs == null)
                {
                    _SrcIDs = new ObservableCollection<MyuSrcId>();
                }

                return _SrcIDs;
            }
            set
            {
            }
        }

        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                // The equality check only avoids a redundant store; Width1 and Width2 follow the
                // same pattern.
                if (_Type != value)
                {
                    _Type = value;
                }
            }
        }

        public double Width1
        {
            get
            {
                return _Width1;
            }
            set
            {
                if (_Width1 != value)
                {
                    _Width1 = value;
                }
            }
        }

        public double Width2
        {
            get
            {
                return _Width2;
            }
            set
            {
                if (_Width2 != value)
                {
                    _Width2 = value;
                }
            }
        }

        public ObservableCollection<MyuText> WidthTexts
        {
            get
            {
                // Same lazy creation as the other collections, written with the null-coalescing
                // operator: the assignment runs only while _WidthTexts is null.
                return _WidthTexts ?? (_WidthTexts = new ObservableCollection<MyuText>());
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
        /// Kept separate from Lines, so a line added to one list does not appear in the other.
        /// </summary>
        public ObservableCollection<MyuLine> SeamSrcLines
        {
            get
            {
                if (_SeamSrcLines == null)
                {
                    _SeamSrcLines = new ObservableCollection<MyuLine>();
                }

                return _SeamSrcLines;
            }
        }

        #endregion // Property
    }
}
