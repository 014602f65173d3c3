/*
 * When Enter is pressed in a ComboBox, runs a bound command with the box's current Text as the
 * parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
namespace Seldevik.Windows.Interactivity {
    public class ComboBoxEnterKeyBehavior
        : Behavior<ComboBox> {
        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register("Command", typeof(ICommand), typeof(ComboBoxEnterKeyBehavior));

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

            // PreviewKeyDown tunnels, so this handler sees Enter before the ComboBox and its
            // editable text box process it.
            this.AssociatedObject.PreviewKeyDown += this.OnPreviewKeyDown;
        }

        protected override void OnDetaching() {
            this.AssociatedObject.PreviewKeyDown -= this.OnPreviewKeyDown;

            base.OnDetaching();
        }

        private void OnPreviewKeyDown(object _sender, KeyEventArgs _e) {
            if (_e.Key == Key.Enter) {
                var _command = this.Command;
                if (_command != null) {
                    var _text = this.AssociatedObject.Text;

                    if (_command.CanExecute(_text)) {
                        _command.Execute(_text);
                    }
                }
                // Enter is marked handled even when no command is set or CanExecute returns false,
                // so the ComboBox never acts on Enter while this behavior is attached.
                _e.Handled = true;
            }
        }
    }
}
