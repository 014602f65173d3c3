/*
 * Chains converters so each one's output becomes the next one's input.
 */
using System.Collections.Generic;

namespace Seldevik.Addins
{
	public class CompositeObjectConverter : IObjectConverter
	{
		private List<IObjectConverter> converters = new List<IObjectConverter>();
		public List<IObjectConverter> Converters => this.converters;

		public object ConvertObject(object source)
		{
			// Order in Converters decides the pipeline; an empty list returns the source
			// unchanged.
			foreach (var converter in this.converters)
				source = converter.ConvertObject(source);
				
			return source;
		}
	}
}
