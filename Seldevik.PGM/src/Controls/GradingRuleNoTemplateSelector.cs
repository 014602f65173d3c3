/*
 * Gives pattern nodes marked as rule points the grading rule number template; every other item,
 * including nulls and non-nodes, gets the empty template.
 */
using System.Windows;
using System.Windows.Controls;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Controls {
	public class GradingRuleNoTemplateSelector : DataTemplateSelector {
		public DataTemplate GradingRuleNoTemplate { get; set; }
		public DataTemplate EmptyTemplate { get; set; }

		public override DataTemplate SelectTemplate( object item, DependencyObject container ) {
			var point = item as PatternNode;
			if ( point != null ) {
				if ( point.IsRulePoint )
					return GradingRuleNoTemplate;
			}

			return EmptyTemplate;
		}
	}
}
