/*
 * Wraps one observable collection of MyuExceptShape items. It is created on first read of Shapes
 * so it is never null, and since it has no setter, callers fill it in place.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuExceptMirror : ObservableObject
    {
        private ObservableCollection<MyuExceptShape> shapes;

        public ObservableCollection<MyuExceptShape> Shapes
        {
            get
            {
                if (shapes == null)
                {
                    shapes = new ObservableCollection<MyuExceptShape>();
                }
                return shapes;
            }
        }

        public MyuExceptMirror()
        {
        }
    }
}
