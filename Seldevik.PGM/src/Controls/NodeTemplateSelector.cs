/*
 * Picks a node marker template by smoothness: smooth nodes get the smooth template, all other
 * nodes the cusp template, and non-nodes get null.
 */
using System.Windows;
using System.Windows.Controls;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Controls {
	public class NodeTemplateSelector : DataTemplateSelector {
		public DataTemplate SmoothNodeTemplate { get; set; }
		public DataTemplate CuspNodeTemplate { get; set; }

		public override DataTemplate SelectTemplate( object item, DependencyObject container ) {
			var point = item as PatternNode;
			if ( point != null ) {
				if ( point.IsSmooth )
					return SmoothNodeTemplate;

				return CuspNodeTemplate;
			}

			return null;
		}
	}
}
