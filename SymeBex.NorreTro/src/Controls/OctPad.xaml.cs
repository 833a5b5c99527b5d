/*
 * Implements an on-screen joystick: the user drags a round node, the node is held inside a
 * circular background, and its offset from the center is reported as a Force vector of length at
 * most 100. ChangedSize derives the background diameter, the center and the resting node position
 * from the control's width. While the mouse is captured, each move goes through GetNodePosition,
 * which also updates Force; the move then raises direction events and lights one of eight arcs
 * chosen by angle. Releasing the button returns the node to the center and hides every arc.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls
{
    public partial class OctPad : UserControl
    {
        public static readonly DependencyProperty BackgroundDiameterProperty = DependencyProperty.Register
        (
            "BackgroundDiameter",
            typeof(int),
            typeof(OctPad),
            new PropertyMetadata(0)
        );

        public static readonly DependencyProperty CenterPositionProperty = DependencyProperty.Register
        (
            "CenterPosition",
            typeof(Point),
            typeof(OctPad),
            new PropertyMetadata(new Point())
        );

        public static readonly DependencyProperty BackgroundFillProperty = DependencyProperty.Register
        (
            "BackgroundFill",
            typeof(Brush),
            typeof(OctPad),
            new PropertyMetadata
            (
                new LinearGradientBrush(Colors.DarkGray, Colors.Gray, 45)
            )
        );

        public static readonly DependencyProperty BackgroundStrokeProperty = DependencyProperty.Register
        (
            "BackgroundStroke",
            typeof(SolidColorBrush),
            typeof(OctPad),
            new PropertyMetadata(new SolidColorBrush(Colors.LightGray))
        );

        /// <summary>
        /// The reference point for all offsets. ChangedSize fills both coordinates from the width,
        /// so on a canvas taller than it is wide the pad centers in the top square.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register
        (
            "Center",
            typeof(Point),
            typeof(OctPad),
            new PropertyMetadata(new Point())
        );

        public static readonly DependencyProperty DragNodeDiameterProperty = DependencyProperty.Register
        (
            "DragNodeDiameter",
            typeof(int),
            typeof(OctPad),
            new PropertyMetadata(50)
        );

        public static readonly DependencyProperty DragNodeFillProperty = DependencyProperty.Register
        (
            "DragNodeFill",
            typeof(SolidColorBrush),
            typeof(OctPad),
            new PropertyMetadata(new SolidColorBrush(Colors.White))
        );

        public static readonly DependencyProperty DragPositionProperty = DependencyProperty.Register
        (
            "DragPosition",
            typeof(Point),
            typeof(OctPad),
            new PropertyMetadata(new Point())
        );

        /// <summary>
        /// Written by GetNodePosition each time it runs and read by DragNode_MouseMove right after,
        /// so the direction checks see the latest drag.
        /// </summary>
        public static readonly DependencyProperty ForceProperty = DependencyProperty.Register
        (
            "Force",
            typeof(Point),
            typeof(OctPad),
            new PropertyMetadata(new Point())
        );

        /// <summary>
        /// Top-left corner of the drag node: the clamped point minus half of DragNodeDiameter on
        /// each axis.
        /// </summary>
        public static readonly DependencyProperty NodePositionProperty = DependencyProperty.Register
        (
            "NodePosition",
            typeof(Point),
            typeof(OctPad),
            new PropertyMetadata(new Point())
        );

        private IEnumerable<Microsoft.Expression.Shapes.Arc> arcs;
        /// <summary>
        /// The arc lit by the current drag; null when no drag is active, which makes SetArcOpacity
        /// hide all eight.
        /// </summary>
        private Microsoft.Expression.Shapes.Arc activeArc = null;
        /// <summary>
        /// The element whose coordinate space mouse positions are read in; it stays null until the
        /// canvas first reports a mouse move, and only the first sender is kept.
        /// </summary>
        private IInputElement relativeTo = null;

        public OctPad()
        {
            InitializeComponent();

            // Listed clockwise from up; SetArcOpacity only compares each entry with activeArc, so
            // the order has no effect.
            arcs = new List<Microsoft.Expression.Shapes.Arc>()
            {
                ArcUp,
                ArcUpRight,
                ArcRight,
                ArcDownRight,
                ArcDown,
                ArcDownLeft,
                ArcLeft,
                ArcUpLeft
            };

            // Derives the layout once from the declared size before any SizeChanged arrives;
            // Canvas_SizeChanged repeats this with each new size.
            ChangedSize(new Size(Width, Height));
        }  

        #region events

        /// <summary>
        /// Every event below is raised with null EventArgs, so handlers get no data from the
        /// argument.
        /// </summary>
        public event EventHandler MouseReleased;

        public event EventHandler NodeMoved;

        public event EventHandler TriggeredDown;

        public event EventHandler TriggeredLeft;

        public event EventHandler TriggeredRight;

        public event EventHandler TriggeredUp;

        #endregion events

        #region dependency properties

        /// <summary>
        /// Gets or sets the diameter of the background.
        /// </summary>
        public int BackgroundDiameter
        {
            get { return (int)GetValue(BackgroundDiameterProperty); }
            set { SetValue(BackgroundDiameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background fill brush of the background.
        /// </summary>
        public Brush BackgroundFill
        {
            get { return (Brush)GetValue(BackgroundFillProperty); }
            set { SetValue(BackgroundFillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the border of the background.
        /// </summary>
        public SolidColorBrush BackgroundStroke
        {
            get { return (SolidColorBrush)GetValue(BackgroundStrokeProperty); }
            set { SetValue(BackgroundStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the center position of the background. The center position is the reference point for the distance of the drag node.
        /// </summary>
        public Point Center
        {
            get { return (Point)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the node when it rests at the center.
        /// </summary>
        public Point CenterPosition
        {
            get
            {
                return (Point)GetValue(CenterPositionProperty);
            }
            set
            {
                SetValue(CenterPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the diameter of the drag node.
        /// </summary>
        public int DragNodeDiameter
        {
            get { return (int)GetValue(DragNodeDiameterProperty); }
            set { SetValue(DragNodeDiameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the fill brush of the drag node.
        /// </summary>
        public SolidColorBrush DragNodeFill
        {
            get { return (SolidColorBrush)GetValue(DragNodeFillProperty); }
            set { SetValue(DragNodeFillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the drag position of the drag node.
        /// </summary>
        public Point DragPosition
        {
            get { return (Point)GetValue(DragPositionProperty); }
            set { SetValue(DragPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the force of the drag node. The value is capped at 100 and -100.
        /// </summary>
        public Point Force
        {
            get { return (Point)GetValue(ForceProperty); }
            set { SetValue(ForceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the drag node.
        /// </summary>
        public Point NodePosition
        {
            get { return (Point)GetValue(NodePositionProperty); }
            set { SetValue(NodePositionProperty, value); }
        }

        #endregion dependency properties       

        #region UI events

        private void Canvas_MouseMove(object s, MouseEventArgs e)
        {
            if (relativeTo is null)
            {
                relativeTo = (IInputElement)s;
            }
        }

        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e) => ChangedSize(e.NewSize);

        private void DragNode_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Capture keeps DragNode_MouseMove firing while the pointer is outside the node; a
                // failed capture is handled like a release.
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
                    // Must come before the Force checks, because GetNodePosition updates Force.
                    NodePosition = GetNodePosition();
                    // Screen Y grows downward, so a negative Y means up. The four checks are
                    // independent: a diagonal drag raises two events, and any held offset raises
                    // them again on every move.
                    if (Force.Y < 0)
                    {
                        TriggeredUp?.Invoke(this, null);
                    }
                    if (Force.Y > 0)
                    {
                        TriggeredDown?.Invoke(this, null);
                    }
                    if (Force.X < 0)
                    {
                        TriggeredLeft?.Invoke(this, null);
                    }
                    if (Force.X > 0)
                    {
                        TriggeredRight?.Invoke(this, null);
                    }

                    NodeMoved?.Invoke(this, null);

                    // Example: Force (0, -100) gives an atan2 of -90 degrees, normalized to 270,
                    // at distance 100, which selects ArcUp at full opacity.
                    var point = CartesianToPolar(Force);

                    // Eight 45-degree sectors centered on multiples of 45; the right-hand sector
                    // wraps past 360, hence the OR. Angles run clockwise on screen because Y
                    // points down, so 90 degrees is down.
                    if (point.X >= 337.5 || point.X < 22.5)
                        activeArc = ArcRight;
                    else if (point.X >= 22.5 && point.X < 67.5)
                        activeArc = ArcDownRight;
                    else if (point.X >= 67.5 && point.X < 112.5)
                        activeArc = ArcDown;
                    else if (point.X >= 112.5 && point.X < 157.5)
                        activeArc = ArcDownLeft;
                    else if (point.X >= 157.5 && point.X < 202.5)
                        activeArc = ArcLeft;
                    else if (point.X >= 202.5 && point.X < 247.5)
                        activeArc = ArcUpLeft;
                    else if (point.X >= 247.5 && point.X < 292.5)
                        activeArc = ArcUp;
                    else if (point.X >= 292.5 && point.X < 337.5)
                        activeArc = ArcUpRight;

                    // Force never exceeds length 100, so opacity stays between 0 and 1. For
                    // example, Force (50, 50) lies at 45 degrees and about 70.7 away, lighting
                    // ArcDownRight at about 0.71.
                    SetArcOpacity(point.Y / 100);
                }
            }
            catch
            {
                // Any failure during a move drops capture and reports a release, but leaves the
                // node and the arcs where they were.
                DragNode.ReleaseMouseCapture();
                MouseReleased?.Invoke(this, null);
            }
        }

        private void DragNode_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                try
                {
                    Force = new Point(0, 0);
                    DragPosition = Center;
                    NodePosition = GetNodePosition();
                }
                catch { }
            }
            finally
            {
                // Runs even when the reset above fails, so capture is released, MouseReleased
                // fires and every arc is hidden.
                DragNode.ReleaseMouseCapture();
                MouseReleased?.Invoke(this, null);
                activeArc = null;
                SetArcOpacity(0);
            }
        }

        #endregion UI events

        #region helper methods

        /// <summary>
        /// Gets the node position based on the DragPosition. Also assigns the force that the node provides.
        /// </summary>
        private Point GetNodePosition()
        {
            // Example with Center (125, 125), BackgroundDiameter 200 and DragNodeDiameter 50: a
            // drag to (325, 125) gives X 200 and distance 200. X is scaled back to 100, Force
            // becomes (100, 0) and the result is (200, 100).
            var X = DragPosition.X - Center.X;
            var Y = DragPosition.Y - Center.Y;
            var distance = Math.Sqrt(X * X + Y * Y);
            // Integer division: an odd diameter such as 201 gives a radius of 100.
            var radius = BackgroundDiameter / 2;

            // Scaling both axes by the same ratio keeps the direction and puts the point on the
            // rim.
            if (distance > radius)
            {
                X *= radius / distance;
                Y *= radius / distance;
            }

            // Each axis lands in -100 to 100, and the vector length is at most 100 because the
            // offset is at most one radius.
            Force = new Point(X / radius * 100, Y / radius * 100);

            // Subtracting half the node diameter puts the node's center, not its corner, on the
            // clamped point; that half also uses integer division.
            return new Point(Center.X + X - (DragNodeDiameter / 2), Center.Y + Y - (DragNodeDiameter / 2));
        }

        private void SetArcOpacity(double opacity)
        {
            foreach (var item in arcs)
            {
                if (item == activeArc)
                {
                    item.Opacity = opacity;
                }
                else 
                {
                    item.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Automatically updates the relevant properties when the size of user control changes.
        /// </summary>
        /// <param name="size">Size</param>
        private void ChangedSize(Size size)
        {
            // Example: a width of 250 with DragNodeDiameter 50 gives BackgroundDiameter 200,
            // Center (125, 125) and a resting node at (100, 100). At the rim the node's far edge
            // reaches exactly 250.
            BackgroundDiameter = (int)(size.Width - DragNodeDiameter);
            Center = new Point(size.Width / 2, size.Width / 2);
            // Resetting DragPosition to Center before both GetNodePosition calls makes
            // NodePosition and CenterPosition the same resting point and sets Force to (0, 0).
            DragPosition = Center;
            NodePosition = GetNodePosition();
            CenterPosition = GetNodePosition();
            // Insets the background by half the node on each side, matching the DragNodeDiameter
            // taken off BackgroundDiameter.
            BackgroundCanvas.Margin = new Thickness(DragNodeDiameter / 2);
        }

        private Point CartesianToPolar(Point cart)
        {
            // After conversion Atan2 gives -180 to 180 degrees; adding 360 and taking the
            // remainder maps that to the range from 0 up to but not including 360. A zero vector
            // gives angle 0.
            var angle = ((Math.Atan2(cart.Y, cart.X) / Math.PI * 180.0) + 360.0) % 360.0;

            // get the distance
            var distance = Math.Sqrt((cart.X * cart.X) + (cart.Y * cart.Y));

            return new Point(angle, distance);
        }

        #endregion helper methods
    }
}
