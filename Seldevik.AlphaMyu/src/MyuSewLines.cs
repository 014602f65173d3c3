/*
 * Groups several MyuSewLine entries together with a direction value and an area value. Dir and
 * Area are plain stored numbers that nothing here computes or checks; they read 0 until set.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuSewLines : ObservableObject
    {
        #region Field

        private double _Dir;
        private double _Area;
        private ObservableCollection<MyuSewLine> _SewLines;

        #endregion //Field

        #region Property

        public MyuSewLines()
        {
        }

        public double Dir
        {
            get
            {
                return _Dir;
            }
            set
            {
                _Dir = value;
            }
        }

        public double Area
        {
            get
            {
                return _Area;
            }
            set
            {
                _Area = value;
            }
        }

        /// <summary>
        /// Created on the first read and reused afterwards, so an empty group reports a count of
        /// zero rather than null.
        /// </summary>
        public ObservableCollection<MyuSewLine> SewLines
        {
            get
            {
                if (_SewLines == null)
                {
                    _SewLines = new ObservableCollection<MyuSewLine>();
                }

                return _SewLines;
            }
        }
        #endregion // Property
    }
}
