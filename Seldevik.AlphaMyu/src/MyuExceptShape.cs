/*
 * Holds only an integer Id, settable through the property or the second constructor. The setter
 * raises no change notification despite the ObservableObject base.
 */
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuExceptShape : ObservableObject
    {
        private int id;

        public MyuExceptShape()
        {
        }

        public MyuExceptShape(int id)
        {
            Id = id;
        }

        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                }
            }
        }
    }
}
