/*
 * Groups a collection of lines and a collection of texts into one observable object. Both
 * collections are created on first read, so callers never see null and add items directly to the
 * returned collection.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuDimObj : ObservableObject
    {
        private ObservableCollection<MyuLine> lines;
        private ObservableCollection<MyuText> texts;

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Created here and nowhere else, so the same instance is returned on every later
                // read.
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public ObservableCollection<MyuText> Texts
        {
            get
            {
                if (texts == null)
                {
                    texts = new ObservableCollection<MyuText>();
                }
                return texts;
            }
        }

        public MyuDimObj()
        {
        }
    }
}
