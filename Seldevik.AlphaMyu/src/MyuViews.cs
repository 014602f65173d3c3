/*
 * Holds a list of MyuView entries, a scale view type code and the index of the current view.
 */
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuViews
    {
        #region Field

        private ObservableCollection<MyuView> _Views = null;
        private int _ScaleviewType;               //대표수치 0-SCALE_HORI이고 1-scale_mix임
        private int _currentView;

        #endregion // Field

        #region Property

        public ObservableCollection<MyuView> Views
        {
            get
            {
                // Created on first read; the assignment inside ?? runs only while _Views is null.
                return _Views ?? (_Views = new ObservableCollection<MyuView>());
            }
        }

        public int ScaleviewType
        {
            get
            {
                return _ScaleviewType;
            }
            set
            {
                _ScaleviewType = value;
            }
        }

        /// <summary>
        /// Stored as given; nothing here keeps it within the range of Views, and 0 is the default
        /// even when Views is empty.
        /// </summary>
        public int currentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                _currentView = value;
            }
        }

        #endregion // Property
    }
}
