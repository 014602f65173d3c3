/*
 * One-way WPF converter that, for a PatternNode, totals the nodes in every path of the pattern
 * piece owning that node's path. Any other value, or null, gives zero.
 */
using Seldevik.PGM.Models;
using Seldevik.Windows.Markup;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Seldevik.Babel {

    public class PathNodeCountConverter : MarkupExtension<PathNodeCountConverter>, IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            const int INITIAL_COUNT = 0;
            int nodeCount = INITIAL_COUNT;
            switch(value) {
                case null: break;
                case PatternNode node:
                    // The sum covers all paths of the piece, not just the node's own; paths of 3
                    // and 5 nodes give 8.
                    foreach(PatternPath item in (node.Path.Owner as PatternPiece).Pathes) {
                        nodeCount += item.Nodes.Count;
                    }
                    return nodeCount;
                default: break;
            }
            return INITIAL_COUNT;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
