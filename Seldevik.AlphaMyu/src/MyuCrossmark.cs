/*
 * Stores a mark's id, position and length as plain auto-properties with no change notification,
 * plus a line collection created on demand.
 */
using Seldevik.ComponentModel;
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuCrossmark : ObservableObject
    {
        public int Id { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Len { get; set; }

        ObservableCollection<MyuLine> lines;
        /// <summary>
        /// Never returns null, because the first read creates an empty collection.
        /// </summary>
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
    }
}
