/*
 * Runs a bound command, with a null parameter, when Enter reaches a Control's KeyDown event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
namespace Seldevik.Windows.Interactivity {
    public class EnterKeyBehavior
        : Behavior<Control> {
        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register("Command", typeof(ICommand), typeof(EnterKeyBehavior));

        public ICommand Command {
            get {
                return (ICommand)this.GetValue(CommandProperty);
            }
            set {
                this.SetValue(CommandProperty, value);
            }
        }

        protected override void OnAttached() {
            base.OnAttached();

            // This subscribes to the bubbling KeyDown event, despite the handler's name. If the
            // control or a child marks Enter handled first, this handler is not called.
            this.AssociatedObject.KeyDown += this.OnPreviewKeyDown;
        }

        protected override void OnDetaching() {
            this.AssociatedObject.KeyDown -= this.OnPreviewKeyDown;

            base.OnDetaching();
        }

        private void OnPreviewKeyDown(object _sender, KeyEventArgs _e) {
            // Unlike the ComboBox variant, Handled is never set here, so Enter keeps bubbling to
            // parent elements after the command runs.
            if (_e.Key == Key.Enter) {
                if (this.Command != null) {
                    if (this.Command.CanExecute(null)) {
                        this.Command.Execute(null);
                    }
                }
            }
        }
    }
}
