/*
 * Base class that gives each element an integer ID, which raises a property-changed notification
 * only when it actually changes. It also provides a ToString that shows the runtime type name,
 * followed by the ID when one is set.
 */
using System.ComponentModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuElement : ObservableObject
    {
        private int id;

        [Category("Identification")]
        [DefaultValue(0)]
        public int ID
        {
            get { return id; }
            set
            {
                if (id == value)
                {
                    return;
                }
                id = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        public override string ToString()
        {
            string name = GetType().Name;
            // An ID of 0, the default, is treated as unset. For example, a MyuFabric with ID 0
            // prints "MyuFabric", and with ID 7 it prints "MyuFabric (7)".
            if (ID == 0)
            {
                return name;
            }
            return string.Format("{0} ({1})", name, ID);
        }

        public MyuElement()
        {
        }
    }
}
