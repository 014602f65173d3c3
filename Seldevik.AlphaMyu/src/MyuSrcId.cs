/*
 * Wraps a single integer source id as an observable object, so it can sit in a collection such as
 * MyuSeamWidth.SrcIDs; PropertyChanged for Id fires only on an actual change.
 */
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuSrcId : ObservableObject
    {
        #region Field

        private int _Id;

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

        #endregion // Property
    }
}
