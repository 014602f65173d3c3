/*
 * Groups lines and arrows under an Id for an arrowhead. Id raises a change notification only when
 * it changes, and both collections are created empty on first read.
 */
using Seldevik.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuArrowHead : ObservableObject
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
        /// <summary>
        /// The property is read-only, so callers fill the returned collection. The getter creates
        /// it on first access, so it is never null.
        /// </summary>
        public ObservableCollection<MyuLine> Lines
        {
            get
            {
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
                if(arrows == null)
                {
                    arrows = new ObservableCollection<MyuArrow>();
                }
                return arrows;
            }
        }
    }
}
