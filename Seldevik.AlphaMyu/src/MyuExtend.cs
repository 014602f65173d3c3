/*
 * Combines an Id with collections of lines and arrows that are created on first read. The Id
 * setter raises a property-changed notification only when the value differs, so repeated writes of
 * the same Id stay silent.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuExtend : ObservableObject
    {
        private int id;
        private ObservableCollection<MyuLine> lines;
        private ObservableCollection<MyuArrow> arrows;

        public int Id
        {
            get { return id; }
            set
            {
                if (id == value)
                {
                    return;
                }
                id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Lines and Arrows have no setters, and the instance created here is the one kept
                // for the object's life. Bindings to the collection therefore stay valid.
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public ObservableCollection<MyuArrow> Arrows
        {
            get
            {
                if (arrows == null)
                {
                    arrows = new ObservableCollection<MyuArrow>();
                }
                return arrows;
            }
        }

        public MyuExtend()
        {
        }
    }
}
