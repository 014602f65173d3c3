/*
 * Carries a single Id that raises a change notification only when it is assigned a different
 * value.
 */
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuBase : ObservableObject
    {
        private int id;
        public int Id
        {
            get { return id; }
            set {
                if(id != value)
                {
                    id = value;
                    base.RaisePropertyChanged("Id");
                }
            }
        }
    }
}
