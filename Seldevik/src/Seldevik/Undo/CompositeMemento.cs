/*
 * Groups several mementos into one step. Executing runs every child in order and wraps their
 * returned mementos, reversed, into a new composite, so a reversing step replays the children's
 * results last-first. Merge pairs the children up to match that reversal.
 */
using System.Collections.Generic;
using System.Linq;

namespace Seldevik.Undo
{
    internal class CompositeMemento : Memento
    {
        private List<IMemento> mementos = new List<IMemento>();

        public CompositeMemento(IList<IMemento> mementos)
        {
            this.mementos.AddRange(mementos);
        }

        /// <summary>
        /// For children A, B, C that return a, b, c, the result holds c, b, a.
        /// </summary>
        public override IMemento Execute()
        {
            List<IMemento> list = new List<IMemento>();
            using (List<IMemento>.Enumerator enumerator = this.mementos.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IMemento memento = enumerator.Current;
                    list.Add(memento.Execute());
                }
            }
            list.Reverse();
            return new CompositeMemento(list);
        }

        public override bool Merge(IMemento memento)
        {
            CompositeMemento other = memento as CompositeMemento;
            if ((other != null) && (this.mementos.Count() == other.mementos.Count()))
            {
                bool merged = true;
                for (int index = 0; index < this.mementos.Count(); index++)
                {
                    // Index 0 of this pairs with the last child of other, mirroring the reverse in
                    // Execute; every pair is attempted even after one refuses.
                    if (!this.mementos.ElementAt<IMemento>(index).Merge(other.mementos.ElementAt<IMemento>(other.mementos.Count - 1 - index)))
                    {
                        merged = false;
                    }
                }
                if (merged)
                {
                    return true;
                }
            }
            // Reached when other is not a composite, when the sizes differ, or when any pair
            // refused.
            return base.Merge(memento);
        }
    }
}
