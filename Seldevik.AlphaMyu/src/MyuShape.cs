/*
 * Abstract base that gives derived shapes an integer Id; the setter raises PropertyChanged for Id
 * only when the new value differs, so assigning the same id is silent.
 */
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public abstract class MyuShape : ObservableObject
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
