/*
 * Adds a Name to MyuElement's ID. Setting Name to the value it already holds, including null over
 * null, raises no notification.
 */
using System.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuFabric : MyuElement
    {
        private string name;

        [DefaultValue((string)null)]
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                {
                    return;
                }
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public MyuFabric()
        {
        }
    }
}
