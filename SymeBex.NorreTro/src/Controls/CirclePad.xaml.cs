/*
 * A drag pad where the user pulls a node inside a circle and the control reports the direction and
 * strength of the pull. Canvas resizes set the circle's centre and diameter. While the mouse is
 * captured, each move updates DragPosition, then GetNodePosition clamps it to the circle, writes
 * Force and returns where to draw the node. Direction events follow from Force's signs, then
 * NodeMoved fires. Releasing the button snaps the node back to the centre.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for CirclePad.xaml
    /// </summary>
    public partial class CirclePad : UserControl
    {
        #region Public Fields

        public event EventHandler NodeMoved;

        public event EventHandler MouseReleased;

        public event EventHandler TriggeredDown;

        public event EventHandler TriggeredLeft;

        public event EventHandler TriggeredRight;

        public event EventHandler TriggeredUp;


        // DEPENDENCY PROPERTIES

        public static readonly DependencyProperty BackgroundDiameterProperty =
            DependencyProperty.Register("BackgroundDiameter", typeof(int), typeof(CirclePad),
            new PropertyMetadata(0));

        public static readonly DependencyProperty BackgroundFillProperty =
            DependencyProperty.Register(nameof(BackgroundFill), typeof(Brush), typeof(CirclePad),
            new PropertyMetadata(new LinearGradientBrush(Colors.DarkGray, Colors.Gray, 45)));

        public static readonly DependencyProperty BackgroundStrokeProperty =
            DependencyProperty.Register(nameof(BackgroundStroke), typeof(SolidColorBrush), typeof(CirclePad),
            new PropertyMetadata(new SolidColorBrush(Colors.LightGray)));

        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register(nameof(Center), typeof(Point), typeof(CirclePad),
            new PropertyMetadata(new Point()));

        /// <summary>
        /// The default of 50 also shrinks the circle, because BackgroundDiameter is the canvas
        /// width minus this value.
        /// </summary>
        public static readonly DependencyProperty DragNodeDiameterProperty =
            DependencyProperty.Register(nameof(DragNodeDiameter), typeof(int), typeof(CirclePad),
            new PropertyMetadata(50));

        public static readonly DependencyProperty DragNodeFillProperty =
            DependencyProperty.Register(nameof(DragNodeFill), typeof(SolidColorBrush), typeof(CirclePad),
            new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public static readonly DependencyProperty DragPositionProperty =
            DependencyProperty.Register(nameof(DragPosition), typeof(Point), typeof(CirclePad),
            new PropertyMetadata(new Point()));

        /// <summary>
        /// Per-axis pull as a percentage of the radius, within -100 to 100 once the drag is clamped
        /// to the circle. Negative Y lies above the centre and raises TriggeredUp.
        /// </summary>
        public static readonly DependencyProperty ForceProperty =
            DependencyProperty.Register(nameof(Force), typeof(Point), typeof(CirclePad),
            new PropertyMetadata(new Point()));

        /// <summary>
        /// Top-left corner for placing the node: the clamped point moved back by half the node
        /// diameter.
        /// </summary>
        public static readonly DependencyProperty NodePositionProperty =
            DependencyProperty.Register(nameof(NodePosition), typeof(Point), typeof(CirclePad),
            new PropertyMetadata(new Point()));

        #endregion Public Fields

        #region Private Fields

        private int canvasWidth;

        /// <summary>
        /// The element that DragPosition is measured against; it is set on the first canvas mouse
        /// move and kept afterwards.
        /// </summary>
        private IInputElement relativeTo = null;

        #endregion Private Fields

        #region Public Properties

        public int BackgroundDiameter
        {
            get => (int)GetValue(BackgroundDiameterProperty);
            set => SetValue(BackgroundDiameterProperty, value);
        }

        public Brush BackgroundFill
        {
            get => (Brush)GetValue(BackgroundFillProperty);
            set => SetValue(BackgroundFillProperty, value);
        }

        public SolidColorBrush BackgroundStroke
        {
            get => (SolidColorBrush)GetValue(BackgroundStrokeProperty);
            set => SetValue(BackgroundStrokeProperty, value);
        }

        public Point Center
        {
            get => (Point)GetValue(CenterProperty);
            set => SetValue(CenterProperty, value);
        }

        public int DragNodeDiameter
        {
            get => (int)GetValue(DragNodeDiameterProperty);
            set => SetValue(DragNodeDiameterProperty, value);
        }

        public SolidColorBrush DragNodeFill
        {
            get => (SolidColorBrush)GetValue(DragNodeFillProperty);
            set => SetValue(DragNodeFillProperty, value);
        }

        public Point DragPosition
        {
            get => (Point)GetValue(DragPositionProperty);
            set => SetValue(DragPositionProperty, value);
        }

        public Point Force
        {
            get => (Point)GetValue(ForceProperty);
            set => SetValue(ForceProperty, value);
        }

        public Point NodePosition
        {
            get => (Point)GetValue(NodePositionProperty);
            set => SetValue(NodePositionProperty, value);
        }

        #endregion Public Properties

        #region Public Constructors

        public CirclePad()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void Canvas_MouseMove(object s, MouseEventArgs e)
        {
            // Only the first sender is kept, so later positions stay relative to the canvas that
            // raised this event.
            if (relativeTo == null) relativeTo = (IInputElement)s;
        }

        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            canvasWidth = (int)e.NewSize.Width;
            BackgroundDiameter = (int)(e.NewSize.Width - DragNodeDiameter);
            // Both coordinates use the width, so the pad is centred only when the canvas is
            // square; the height plays no part. Example: width 250 with node 50 gives diameter 200
            // and centre (125,125).
            Center = new Point(e.NewSize.Width / 2, e.NewSize.Width / 2);
            DragPosition = new Point(e.NewSize.Width / 2, e.NewSize.Width / 2);
            NodePosition = GetNodePosition();
        }

        private void DragNode_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Capture keeps move and up events going to the node even when the pointer leaves
                // it, and the move handler acts only while capture holds. If capture throws, the
                // drag ends as if the button had been released.
                DragNode.CaptureMouse();
            }
            catch
            {
                DragNode.ReleaseMouseCapture();
                MouseReleased?.Invoke(this, null);
            }
        }

        private void DragNode_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (DragNode.IsMouseCaptured)
                {
                    DragPosition = new Point(e.GetPosition(relativeTo).X, e.GetPosition(relativeTo).Y);
                    NodePosition = GetNodePosition();
                    // Each move raises one event per non-zero axis, so a diagonal pull raises two,
                    // and they repeat on every move while the node is held.
                    if (Force.Y < 0)
                        TriggeredUp?.Invoke(this, null);
                    if (Force.Y > 0)
                        TriggeredDown?.Invoke(this, null);
                    if (Force.X < 0)
                        TriggeredLeft?.Invoke(this, null);
                    if (Force.X > 0)
                        TriggeredRight?.Invoke(this, null);
                    NodeMoved?.Invoke(this, null);
                }
            }
            catch
            {
                DragNode.ReleaseMouseCapture();
                MouseReleased?.Invoke(this, null);
            }
        }

        private void DragNode_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // GetNodePosition recomputes Force from a zero offset, so Force also ends at zero.
                Force = new Point();
                DragPosition = Center;
                NodePosition = GetNodePosition();
            }
            catch { }
            finally
            {
                // Runs even if the reset throws, so every button-up releases capture and raises
                // MouseReleased.
                DragNode.ReleaseMouseCapture();
                MouseReleased?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Clamps the drag offset from the centre to the circle's radius, stores Force and returns
        /// the node's top-left corner. Example: centre (125,125), radius 100, node 50, drag at
        /// (325,125) gives offset (200,0). The distance 200 exceeds 100, so the offset scales to
        /// (100,0), Force becomes (100,0) and the result is (200,100).
        /// </summary>
        private Point GetNodePosition()
        {
            double x = (DragPosition.X - Center.X);
            double y = (DragPosition.Y - Center.Y);
            double d = Math.Sqrt((x * x) + (y * y));
            int radius = BackgroundDiameter / 2;
            if (d > radius)
            {
                x = x * (radius / d);
                y = y * (radius / d);
            }
            Force = new Point(x / radius * 100f, y / radius * 100f);
            // DragNodeDiameter / 2 is integer division, so an odd node diameter shifts the node by
            // the rounded-down half.
            return new Point(Center.X + x - DragNodeDiameter / 2, Center.Y + y - DragNodeDiameter / 2);
        }
        #endregion Private Methods
    }
}
