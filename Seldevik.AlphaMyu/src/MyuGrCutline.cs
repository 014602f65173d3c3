/*
 * A MyuElement holding two collections, CutLineRules and Lines, which are created on first read
 * and never null. Only the inherited ID raises change notifications, while changes to the list
 * contents are reported by the collections themselves.
 */
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuGrCutline : MyuElement
    {
        private ObservableCollection<MyuCutLineRule> cutLineRules;
        private ObservableCollection<MyuLine> lines;

        /// <summary>
        /// No setter, so rules are added to the instance returned here.
        /// </summary>
        public ObservableCollection<MyuCutLineRule> CutLineRules
        {
            get
            {
                if (cutLineRules == null)
                {
                    cutLineRules = new ObservableCollection<MyuCutLineRule>();
                }
                return cutLineRules;
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public MyuGrCutline()
        {
        }
    }
}
