/*
 * Keeps an undo stack and a redo stack of mementos and raises PropertyChanged for CanUndo and
 * CanRedo. Execute runs a memento, or merges it into the top undo entry, and pushes the memento
 * that comes back. Undo and Redo pop one stack, execute the popped memento and push the result
 * onto the other stack. Each entry carries a Guid token that moves with it between stacks, and
 * comparing the top token with a saved one tells whether the state differs from the last save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Seldevik.Undo
{
    public class UndoService : INotifyPropertyChanged
    {
        private bool canUndo;
        private bool canRedo;
        private Stack<IMemento> undoStack = new Stack<IMemento>();
        private Stack<IMemento> redoStack = new Stack<IMemento>();
        private Guid savedToken = Guid.Empty;
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// When true, the next Execute pushes a new entry instead of merging into the top one;
        /// Undo, Redo, Clear and NoMerge set it, and every Execute clears it.
        /// </summary>
        private bool noMerge;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free subscribe: the compare-exchange is retried until no other thread
                // changed the field between the read and the swap.
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler handler = this.propertyChanged;
                do
                {
                    previous = handler;
                    handler = Interlocked.CompareExchange(ref this.propertyChanged, (PropertyChangedEventHandler) Delegate.Combine(previous, value), previous);
                }
                while (!object.ReferenceEquals(handler, previous));
            }
            remove
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler handler = this.propertyChanged;
                do
                {
                    previous = handler;
                    handler = Interlocked.CompareExchange(ref this.propertyChanged, (PropertyChangedEventHandler) Delegate.Remove(previous, value), previous);
                }
                while (!object.ReferenceEquals(handler, previous));
            }
        }

        private void UpdateCanUndoRedo()
        {
            this.CanUndo = this.undoStack.Count > 0;
            this.CanRedo = this.redoStack.Count > 0;
        }

        public void ResetModified()
        {
            // Example: after saving with token T on top, Undo moves T to the redo stack so
            // IsModified turns true, and Redo brings T back so it turns false again.
            this.savedToken = ((this.undoStack.Count == 0) ? Guid.Empty : this.undoStack.Peek().Token);
        }

        public bool IsModified
        {
            get
            {
                Guid empty;
                if (this.undoStack.Count == 0)
                {
                    empty = Guid.Empty;
                }
                else
                {
                    empty = this.undoStack.Peek().Token;
                }
                return (empty != this.savedToken);
            }
        }

        public Guid CurrentToken
        {
            get
            {
                if (this.undoStack.Count == 0)
                {
                    return Guid.Empty;
                }
                return this.undoStack.Peek().Token;
            }
        }

        public bool CanUndo
        {
            get => 
                this.canUndo;
            set
            {
                if (this.canUndo != value)
                {
                    this.canUndo = value;
                    this.RaisePropertyChanged("CanUndo");
                }
            }
        }

        public bool CanRedo
        {
            get => 
                this.canRedo;
            set
            {
                if (this.canRedo != value)
                {
                    this.canRedo = value;
                    this.RaisePropertyChanged("CanRedo");
                }
            }
        }

        public void Execute(IMemento memento)
        {
            // CanUndo mirrors a non-empty undo stack, so Peek here cannot hit an empty stack.
            if ((this.CanUndo && !this.noMerge) && this.undoStack.Peek().Merge(memento))
            {
                // A fresh token marks the merged entry as changed, so IsModified becomes true even
                // if it matched the saved token.
                this.undoStack.Peek().Token = Guid.NewGuid();
            }
            else
            {
                IMemento memento2 = memento.Execute();
                // A null or Memento.Nothing result leaves both stacks, and so the redo history,
                // untouched.
                if ((memento2 != null) && (!ReferenceEquals(memento2, Memento.Nothing)))
                {
                    this.undoStack.Push(memento2);
                    memento2.Token = Guid.NewGuid();
                    // A new step invalidates anything that could be redone.
                    this.redoStack.Clear();
                }
            }
            this.noMerge = false;
            this.UpdateCanUndoRedo();
        }

        public void Undo()
        {
            // Pop throws InvalidOperationException on an empty stack, so callers check CanUndo
            // first.
            IMemento memento = this.undoStack.Pop();
            IMemento inverse = memento.Execute();
            // Keeping the token lets IsModified recognise the same state after a later redo.
            inverse.Token = memento.Token;
            this.redoStack.Push(inverse);
            // Stops the next Execute from merging into the entry now exposed on the undo stack.
            this.noMerge = true;
            this.UpdateCanUndoRedo();
        }

        public void Redo()
        {
            IMemento memento = this.redoStack.Pop();
            IMemento inverse = memento.Execute();
            inverse.Token = memento.Token;
            this.undoStack.Push(inverse);
            this.noMerge = true;
            this.UpdateCanUndoRedo();
        }

        public void Clear()
        {
            this.undoStack.Clear();
            this.redoStack.Clear();
            // savedToken is kept, so IsModified is false afterwards only if it was Guid.Empty.
            this.noMerge = true;
            this.UpdateCanUndoRedo();
        }

        public void NoMerge()
        {
            this.noMerge = true;
        }

        public void AllMerge()
        {
            this.noMerge = false;
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the field to a local keeps a concurrent unsubscribe from making it null
            // between the check and the call.
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
