/*
 * Routes mouse and cursor input from one FrameworkElement to an ordered list of IToolAction
 * objects. Attach and Detach pass the element to every action. When an action accepts a MouseDown
 * and the element manages to capture the mouse, that action becomes the captured one: MouseMove
 * then goes only to its MouseDrag, and MouseUp just releases the capture. ActionCaptured is
 * cleared only in LostMouseCapture, so that call must follow the release. Without a captured
 * action, events go to the actions in list order, and QueryCursor and MouseWheel stop at the first
 * action that marks the event handled.
 */
using System.Collections.Generic;
using Cursors = System.Windows.Input.Cursors;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;
using QueryCursorEventArgs = System.Windows.Input.QueryCursorEventArgs;
using FrameworkElement = System.Windows.FrameworkElement;
using Mouse = System.Windows.Input.Mouse;
namespace Seldevik.Windows.Interactivity {
    public class ActionTool<TAssociated>
        : ITool where TAssociated: FrameworkElement {
        #region Name
        private string name;

        public string Name {
            get => this.name;
            set => this.name = value;
        }
        #endregion

        /// <summary>
        /// List order is priority order: earlier actions get the first chance to set the cursor,
        /// take a MouseDown or consume the wheel.
        /// </summary>
        protected List<IToolAction> Actions;
        /// <summary>
        /// Non-null only between a successful capture in MouseDown and the matching
        /// LostMouseCapture; while set, it receives drags instead of moves.
        /// </summary>
        protected IToolAction ActionCaptured;

        public ActionTool() {
            this.InitializeActions();
        }

        private void InitializeActions() {
            this.Actions = new List<IToolAction>();
        }

        #region Associated
        private TAssociated associated;

        public TAssociated AssociatedObject {
            get {
                return this.associated;
            }

            private set {
                this.associated = value;
            }
        }

        public void Attach(System.Windows.DependencyObject d) {
            // The direct cast throws InvalidCastException when d is not a TAssociated.
            this.AssociatedObject = (TAssociated)d;

            foreach (var _action in this.Actions) {
                _action.Attach(d);
            }
        }

        public void Detach() {
            this.AssociatedObject = null;

            foreach (var _action in this.Actions) {
                _action.Detach();
            }
        }

        #endregion

        #region Capture
        private bool Capturing {
            get {
                return this.AssociatedObject.IsMouseCaptured;
            }
        }

        private void CaptureMouse() {
            this.AssociatedObject.CaptureMouse();
        }

        private void ReleaseMouseCapture() {
            this.AssociatedObject.ReleaseMouseCapture();
            // Forces WPF to query the cursor again, so the cursor matches the uncaptured state
            // rather than the one chosen during the drag.
            Mouse.UpdateCursor();
        }
        #endregion

        public void QueryCursor(QueryCursorEventArgs e) {
            foreach (var _action in Actions) {
                _action.QueryCursor(e);

                if (e.Handled) {
                    break;
                }
            }

            // If no action chose a cursor, the tool falls back to a cross and marks the query
            // handled.
            if (e.Handled == false) {
                e.Cursor = Cursors.Cross;
                e.Handled = true;
            }
        }

        public void MouseMove(MouseEventArgs e) {
            // During a capture the other actions get no moves, so only the capturing action reacts
            // until the button is released.
            if (this.ActionCaptured != null) {
                this.ActionCaptured.MouseDrag(e);
                return;
            }

            foreach (var _action in this.Actions) {
                _action.MouseMove(e);
            }
        }

        public void MouseDown(MouseButtonEventArgs e) {
            foreach (var action in this.Actions) {
                if (action.MouseDown(e) == true) {
                    // If an action accepts the press but capture fails, the loop goes on to the
                    // next action. For example, if actions A and B both return true and A's
                    // capture fails, B can still become the captured action.
                    if (this.AssociatedObject.CaptureMouse() == true) {
                        action.Capture();
                        this.ActionCaptured = action;
                        return;
                    }
                }
            }
        }

        public void MouseUp(MouseButtonEventArgs e) {
            if (this.ActionCaptured != null) {
                // No action gets MouseUp here. The captured action only learns of the release
                // through ReleaseCapture in LostMouseCapture.
                this.ReleaseMouseCapture();
                return;
            }

            foreach (var _action in this.Actions) {
                _action.MouseUp(e);
            }
        }

        public void GotMouseCapture(MouseEventArgs e) {
        }

        public void LostMouseCapture(MouseEventArgs e) {
            // Also runs when capture is lost some other way, for example when focus moves to
            // another window, so the action is released either way.
            if (this.ActionCaptured != null) {
                this.ActionCaptured.ReleaseCapture();
                this.ActionCaptured = null;
                e.Handled = true;
            }
        }

        public void MouseWheel(MouseWheelEventArgs e) {
            foreach (var _action in this.Actions) {
                _action.MouseWheel(e);

                if (e.Handled == true) {
                    return;
                }
            }
        }
    }
}
