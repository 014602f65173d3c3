/*
 * Pairs a size name with a dictionary of deltas keyed by integer. The constructor creates the
 * dictionary and its setter is private, so callers add entries to that one instance rather than
 * assigning a new one.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Seldevik.PGM.RUL
{
    public class RulSize
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, RULDelta> _deltas;

        public RulSize()
        {
            Deltas = new Dictionary<int, RULDelta>();
        }

        public string  Name
        {
            get { return _name; }
            set {_name = value;}
        }

        public Dictionary<int, RULDelta> Deltas
        {
            get { return _deltas; }
            private set { _deltas = value; }
        }
	}
}
