/*
 * Pairs an Id that notifies only on a real change with lines and arrows collections, each created
 * empty on first read. The collections have no setter, so their contents can change but the same
 * instances persist.
 */
using Seldevik.ComponentModel;
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuContraction : ObservableObject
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
        private ObservableCollection<MyuLine> lines;
        public ObservableCollection<MyuLine> Lines
        {
            // Because creation is lazy, every caller after the first read shares this one
            // instance.
            get {
                if(lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }
        private ObservableCollection<MyuArrow> arrows;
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
    }
}
