/*
 * Lets a FrameworkElement accept files dropped from the shell, and runs a bound command with the
 * path when exactly one file is dropped. Attaching enables AllowDrop, and DragEnter offers a Move
 * effect only for file-drop data. Drop pulls the path array out and passes the single path to the
 * command.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
namespace Seldevik.Windows.Interactivity {
    public class FileDropBehavior
        : Behavior<FrameworkElement> {
        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(FileDropBehavior));

        public ICommand Command {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        protected override void OnAttached() {
            base.OnAttached();

            this.AssociatedObject.DragEnter  += this.OnDragEnter;
            // WPF raises DragEnter and Drop only when AllowDrop is true. Detaching leaves it set.
            this.AssociatedObject.AllowDrop   = true;
            this.AssociatedObject.Drop       += this.OnDrop;
        }

        protected override void OnDetaching() {
            base.AssociatedObject.DragEnter -= this.OnDragEnter;
            this.AssociatedObject.Drop -= this.OnDrop;

            base.OnDetaching();
        }

        private void OnDragEnter(object sender, DragEventArgs e) {
            if (e.Handled) {
                return;
            }

            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) {
                return;
            }

            // Only file drops are claimed here. Other data keeps its default effects and stays
            // unhandled for other handlers.
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e) {
            if (e.Handled) {
                return;
            }

            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) {
                return;
            }

            // File-drop data is an array of full paths, one per dropped item.
            var _data = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only a single file is accepted. Dropping three files runs nothing and leaves the
            // event unhandled.
            if (_data.Length == 1) {
                var _first = _data[0];
                if (this.Command != null) {
                    if (this.Command.CanExecute(_first)) {
                        this.Command.Execute(_first);
                    }
                }

                // The drop is marked handled whenever a single file arrives, even if no command is
                // bound or CanExecute refused it.
                e.Handled = true;
            }
        }
    }
}
