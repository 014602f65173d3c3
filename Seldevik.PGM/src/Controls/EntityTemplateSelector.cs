/*
 * Chooses a WPF data template for each pattern entity: paths by their line type, text and drill
 * holes by their own templates. Anything that is not a pattern entity gets no template.
 */
using System.Windows;
using System.Windows.Controls;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Controls {
	public class EntityTemplateSelector : DataTemplateSelector {
		public DataTemplate PathTemplate { get; set; }

		public DataTemplate GrainLineTemplate { get; set; }

		public DataTemplate CutLineTemplate { get; set; }

		public DataTemplate InternalLineTemplate { get; set; }

		public DataTemplate OutlineTemplate { get; set; }

		public DataTemplate ReferenceLineTemplate { get; set; }

		public DataTemplate MirrorLineTemplate { get; set; }

		public DataTemplate TextTemplate { get; set; }

		public DataTemplate DrillHoleTemplate { get; set; }

		public override DataTemplate SelectTemplate( object item, DependencyObject container ) {
			PatternEntity entity = item as PatternEntity;
			if ( entity != null ) {
				if ( item is PatternPath ) {
					var path             = item as PatternPath;
					if ( path.LineType == LineType.pltGrain )
						return GrainLineTemplate;
					else if ( path.LineType == LineType.pltUser )
						return CutLineTemplate;
					else if ( path.LineType == LineType.pltInternal )
						return InternalLineTemplate;
					else if ( path.LineType == LineType.pltOutline )
						return OutlineTemplate;
					else if ( path.LineType == LineType.pltUsr1 )
						return ReferenceLineTemplate;
					else if ( path.LineType == LineType.pltUsr2 )
						return MirrorLineTemplate;

					// A path whose LineType matches none of the six values checked above falls
					// back to the generic path template.
					return PathTemplate;
				}
				else if ( item is PatternText ) {
					return TextTemplate;
				}
				else if ( item is PatternDrillHole ) {
					return DrillHoleTemplate;
				}
			}

			// Non-entities, and entities that are not paths, text or drill holes, get null, so no
			// template is chosen for them.
			return null;
		}
	}
}
