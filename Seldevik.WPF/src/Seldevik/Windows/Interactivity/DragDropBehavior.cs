/*
 * Connects a FrameworkElement's drag-and-drop and mouse events to two optional bound objects.
 * DragStartHandler covers the source side: a left-button press passes it the start position, and
 * each mouse move passes the current position, then asks it to start a Move drag from the element
 * when it reports RaiseDoDragDrop. Handler covers the target side and receives DragEnter,
 * DragOver, Drop and DragLeave unchanged. Every handler skips events already marked handled and
 * does nothing when its property is null, so either side can be used alone.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
namespace Seldevik.Windows.Interactivity {
    public class DragDropBehavior
        : Behavior<FrameworkElement> {
        public static readonly DependencyProperty HandlerProperty
            = DependencyProperty.Register(nameof(Handler), typeof(IDragDropHandler), typeof(DragDropBehavior));

        public IDragDropHandler Handler {
            get { return (IDragDropHandler)this.GetValue(HandlerProperty); }
            set { this.SetValue(HandlerProperty, value); }
        }

        public static readonly DependencyProperty DragStartHandlerProperty
            = DependencyProperty.Register(nameof(DragStartHandler), typeof(IDragStartHandler), typeof(DragDropBehavior));

        public IDragStartHandler DragStartHandler {
            get { return (IDragStartHandler)this.GetValue(DragStartHandlerProperty); }
            set { this.SetValue(DragStartHandlerProperty, value); }
        }

        /// <summary>
        /// AllowDrop is not set here, so WPF raises the target-side drag events only if the element
        /// enables it elsewhere.
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();

            this.AssociatedObject.DragEnter += OnDragEnter;
            // The tunneling preview events reach this behavior before child controls can mark the
            // bubbling mouse events handled.
            this.AssociatedObject.PreviewMouseMove += OnMouseMove;
            this.AssociatedObject.DragOver += OnDragOver;
            this.AssociatedObject.Drop += OnDrop;
            this.AssociatedObject.DragLeave += OnDragLeave;
            this.AssociatedObject.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
        }

        private void OnMouseMove(object sender, MouseEventArgs e) {
            if (e.Handled)
                return;

            if (DragStartHandler == null) {
                return;
            }

            // Positions are relative to the associated element, the same frame as the one passed
            // to DragStart.
            DragStartHandler.DragMove(e.GetPosition(AssociatedObject));

            // The handler decides when movement since DragStart counts as a drag. This behavior
            // only acts on its answer, after every move.
            if (this.DragStartHandler.RaiseDoDragDrop) {
                this.DragStartHandler.DoDragDrop(this.AssociatedObject, DragDropEffects.Move);
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (e.Handled)
                return;

            if (this.DragStartHandler == null) {
                return;
            }

            this.DragStartHandler.DragStart(e.GetPosition(AssociatedObject));
        }

        protected override void OnDetaching() {
            base.AssociatedObject.DragEnter -= this.OnDragEnter;
            this.AssociatedObject.Drop -= OnDrop;
            this.AssociatedObject.DragLeave -= OnDragLeave;
            this.AssociatedObject.DragOver -= OnDragOver;
            this.AssociatedObject.PreviewMouseMove -= OnMouseMove;
            this.AssociatedObject.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;

            base.OnDetaching();
        }

        private void OnDragEnter(object sender, DragEventArgs e) {
            if (e.Handled)
                return;

            if (this.Handler == null) {
                return;
            }

            // The raw event args are passed on, so the handler sets Effects and Handled itself.
            this.Handler.DragEnter(e);
        }

        private void OnDragOver(object sender, DragEventArgs e) {
            if (e.Handled)
                return;

            if (this.Handler == null) {
                return;
            }

            this.Handler.DragOver(e);
        }

        private void OnDrop(object sender, DragEventArgs e) {
            if (e.Handled)
                return;

            if (this.Handler == null) {
                return;
            }

            this.Handler.Drop(e);
        }

        private void OnDragLeave(object sender, DragEventArgs e) {
            if (e.Handled)
                return;

            if (this.Handler == null) {
                return;
            }

            this.Handler.DragLeave(e);
        }
    }
}
