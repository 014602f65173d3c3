using System.Windows;
using System.Windows.Input;

namespace Seldevik.Windows.Interactivity
{
    /// <summary>
    /// A tool attached to an element, which receives that element's mouse input.
    /// </summary>
    public interface ITool
    {
        string Name { get; set; }

        void Attach(DependencyObject d);

        void Detach();

        void QueryCursor(QueryCursorEventArgs e);

        void MouseMove(MouseEventArgs e);

        void MouseDown(MouseButtonEventArgs e);

        void MouseUp(MouseButtonEventArgs e);

        void GotMouseCapture(MouseEventArgs e);

        void LostMouseCapture(MouseEventArgs e);

        void MouseWheel(MouseWheelEventArgs e);
    }

    /// <summary>
    /// One action of an ActionTool. MouseDown returns true to claim the press; the claiming action
    /// then holds the mouse capture and gets the moves as MouseDrag until ReleaseCapture.
    /// </summary>
    public interface IToolAction
    {
        void Attach(DependencyObject d);

        void Detach();

        void QueryCursor(QueryCursorEventArgs e);

        void MouseDrag(MouseEventArgs e);

        void MouseMove(MouseEventArgs e);

        bool MouseDown(MouseButtonEventArgs e);

        void MouseUp(MouseButtonEventArgs e);

        void Capture();

        void ReleaseCapture();

        void MouseWheel(MouseWheelEventArgs e);
    }

    /// <summary>
    /// Receives the drag-and-drop events of the element a DragDropBehavior is attached to.
    /// </summary>
    public interface IDragDropHandler
    {
        void DragEnter(DragEventArgs e);

        void DragOver(DragEventArgs e);

        void Drop(DragEventArgs e);

        void DragLeave(DragEventArgs e);
    }

    /// <summary>
    /// Decides from the press and the moves (relative to the element) when a drag starts, and
    /// starts it.
    /// </summary>
    public interface IDragStartHandler
    {
        bool RaiseDoDragDrop { get; }

        void DragStart(Point position);

        void DragMove(Point position);

        void DoDragDrop(FrameworkElement source, DragDropEffects allowedEffects);
    }
}
