/*
 * Holds one grade rule: its name and its per-size deltas. The delta list is made in the
 * constructor and cannot be replaced from outside, so callers add to it.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Seldevik.PGM.RUL
{
    public partial class RULRule
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<RULDelta> _deltas;

		public RULRule()
        {
			Deltas = new List<RULDelta>();
        }

        public string Name
        {
            get { return _name; }
            set
            {
               _name = value; }
        }

		public List<RULDelta> Deltas
		{
			get { return _deltas; }
			private set
			{
				_deltas = value;
			}
		}
	}
}
