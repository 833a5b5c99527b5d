/*
 * Lets registered SnapItem elements be dragged inside this host. A left-button mouse move on an
 * item records where it was grabbed, tells each IDraggable child of the content panel that the
 * drag began, shows a semi-transparent ghost of the item on DragAdornerCanvas and runs a WPF
 * drag-and-drop. While the drag runs, callers move the ghost through UpdateDragGhost, which reuses
 * the grab offset stored here. The ghost and its mouse capture are removed once DoDragDrop
 * returns. DeselectAll asks every SnapGrid in the content grid to drop its selection.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for DragHost.xaml
    /// </summary>
    public partial class DragHost : UserControl, IDragHost
    {
        /// <summary>
        /// The ghost shown during a drag, or null when none is. CreateDragGhost sets it and
        /// RemoveDragGhost clears it, taking mouse capture and releasing it with it.
        /// </summary>
        private FrameworkElement dragGhost;
        /// <summary>
        /// The cursor position inside the grabbed item when the drag began; UpdateDragGhost
        /// subtracts it so the same point of the ghost stays under the cursor.
        /// </summary>
        private Point grabOffset;
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(DragHost), new PropertyMetadata(null));

        public DragHost()=>InitializeComponent();
        public FrameworkElement Content
        {
            get { return (FrameworkElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// The handler stays attached until RemoveItem detaches it with the same delegate.
        /// </summary>
        public void AddItem(SnapItem item)=>item.PreviewMouseMove += DraggableElement_PreviewMouseMove;

        public void DeselectAll()
        {
            // Content must be a Grid here; any other type makes the cast yield null.
            var children = (Content as Grid).Children;
            
            foreach (var child in children)
            {
                if(child is not SnapGrid snapGrid)
                    continue;
                snapGrid.DeselectSnapItem();
            }
        }

        public void DraggableElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // The IsDragging check stops mouse moves that arrive while a drag is already running
            // from starting a second one.
            if (e.LeftButton == MouseButtonState.Pressed && sender is SnapItem item && item.IsDragging == false)
            {
                item.GrabOffset = e.GetPosition(item);
                grabOffset = e.GetPosition(item);

                item.IsDragging = true;

                // Children are notified before the drag loop starts, so they can prepare for the
                // item arriving.
                foreach (var draggable in GetDraggableChildren())
                    draggable.StartDragging(item);

                FrameworkElement? element = sender as FrameworkElement;
                DataObject data = new DataObject(typeof(UIElement), element);
                CreateDragGhost(element, e);
                // DoDragDrop blocks until the item is dropped or the drag is cancelled, so the
                // cleanup below runs only after the drag ends.
                DragDrop.DoDragDrop(element, data, DragDropEffects.Move);
                RemoveDragGhost();
                item.IsDragging = false;
            }
        }

        public void RemoveItem(SnapItem item) => item.PreviewMouseMove -= DraggableElement_PreviewMouseMove;

        public void UpdateDragGhost(Point mousePosRelativeToWindow)
        {
            if (dragGhost != null)
            {
                // Example: mouse at (200,150), grab offset (20,10) and canvas origin at (0,30)
                // within the host give (180,140) and then a ghost placed at left 180, top 110.
                var delta = mousePosRelativeToWindow - grabOffset;
                var offset = DragAdornerCanvas.TranslatePoint(new Point(0, 0), this);
                var adjusted = new Point(delta.X - offset.X, delta.Y - offset.Y);
                Canvas.SetLeft(dragGhost, adjusted.X);
                Canvas.SetTop(dragGhost, adjusted.Y);
            }
        }

        private void CreateDragGhost(FrameworkElement source, MouseEventArgs e)
        {
            // Clearing any earlier ghost first keeps at most one on the canvas.
            RemoveDragGhost();
            Border border = new Border
            {
                Width = source.ActualWidth,
                Height = source.ActualHeight,
                Background = new VisualBrush(source),
                Opacity = 0.6,
                IsHitTestVisible = false
            };

            DragAdornerCanvas.Children.Add(border);
            dragGhost = border;

            // Capture keeps mouse input on the canvas during the drag; RemoveDragGhost releases
            // it.
            Mouse.Capture(DragAdornerCanvas);
            // The ghost starts at the cursor without the grab offset; the first UpdateDragGhost
            // call corrects this.
            var adornerPos = e.GetPosition(DragAdornerCanvas);
            Canvas.SetLeft(border, adornerPos.X);
            Canvas.SetTop(border, adornerPos.Y);
        }

        /// <summary>
        /// Evaluated lazily and yields nothing when Content is not a Panel; only direct children
        /// are checked.
        /// </summary>
        private IEnumerable<IDraggable> GetDraggableChildren()
        {
            var root = this.Content;
            if (root is Panel panel)
            {
                foreach (var child in panel.Children)
                {
                    if (child is IDraggable draggable)
                        yield return draggable;
                }
            }
        }

        private void RemoveDragGhost()
        {
            if (dragGhost != null)
            {
                DragAdornerCanvas.Children.Remove(dragGhost);
                dragGhost = null;
                Mouse.Capture(null);
            }
        }
    }
}
