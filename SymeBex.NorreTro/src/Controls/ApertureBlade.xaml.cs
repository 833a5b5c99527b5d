/*
 * Computes the outline points of one blade of a radial shutter on a circle of radius 50 and
 * exposes them as dependency properties. A change to NumberOfBlades runs CalculateArcEnd, which
 * sizes the blade's arc and stores the shared geometry fields, and then CalculateCorner. A change
 * to ClosedPercent reruns only CalculateCorner, which turns the moving corner between an open
 * angle and a closed angle and fades the icon in. CalculateCorner reads what CalculateArcEnd
 * stored, so for a given blade count the arc must be computed before the corner. ParentWidth feeds
 * Scale as a ratio to a base width of 100.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls;

public partial class ApertureBlade : UserControl
{

    public static readonly DependencyProperty AngleProperty =
    DependencyProperty.Register(nameof(Angle), typeof(double), typeof(ApertureBlade), new PropertyMetadata(0.0));
    public static readonly DependencyProperty ArcEndProperty =
        DependencyProperty.Register(nameof(ArcEnd), typeof(Point), typeof(ApertureBlade), new PropertyMetadata(new Point(40, -40)));
    public static readonly DependencyProperty ClosedPercentProperty =
        DependencyProperty.Register(nameof(ClosedPercent), typeof(double), typeof(ApertureBlade), new FrameworkPropertyMetadata(40.0, FrameworkPropertyMetadataOptions.AffectsRender, OnClosedPercentChanged));
    /// <summary>
    /// This is the corner angle in degrees at ClosedPercent 100. At 0 the corner sits at openAngle,
    /// and values in between are interpolated linearly.
    /// </summary>
    private const double closedAngle = 90.0;
    public static readonly DependencyProperty CornerProperty =
       DependencyProperty.Register(nameof(Corner), typeof(Point), typeof(ApertureBlade), new PropertyMetadata(new Point()));
    public static readonly DependencyProperty FillProperty =
        DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(ApertureBlade), new PropertyMetadata(Brushes.DodgerBlue));
    public static readonly DependencyProperty HoverFillProperty =
        DependencyProperty.Register(nameof(HoverFill), typeof(Brush), typeof(ApertureBlade), new PropertyMetadata(Brushes.DeepSkyBlue));
    public static readonly DependencyProperty HoverStrokeProperty =
        DependencyProperty.Register(nameof(HoverStroke), typeof(Brush), typeof(ApertureBlade), new PropertyMetadata(Brushes.White));
    public static readonly DependencyProperty IconCenterProperty =
        DependencyProperty.Register(nameof(IconCenter), typeof(Point), typeof(ApertureBlade), new PropertyMetadata(new Point()));
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(nameof(Icon), typeof(PathGeometry), typeof(ApertureBlade), new FrameworkPropertyMetadata(new PathGeometry(), FrameworkPropertyMetadataOptions.AffectsRender, OnIconChanged));
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(ApertureBlade), new PropertyMetadata(string.Empty));
    public static readonly DependencyProperty NumberOfBladesProperty =
        DependencyProperty.Register(nameof(NumberOfBlades), typeof(int), typeof(ApertureBlade), new PropertyMetadata(2, OnNumberOfBladesChanged));
    public static readonly DependencyProperty ParentWidthProperty =
        DependencyProperty.Register(nameof(ParentWidth), typeof(double), typeof(ApertureBlade), new PropertyMetadata(100.0, OnParentWidthChanged));
    public static readonly DependencyProperty ScaleProperty =
        DependencyProperty.Register(nameof(Scale), typeof(double), typeof(ApertureBlade), new PropertyMetadata(1.0));
    public static readonly DependencyProperty StrokeProperty =
        DependencyProperty.Register(nameof(Stroke), typeof(Brush), typeof(ApertureBlade), new PropertyMetadata(Brushes.White));
    public static readonly DependencyProperty StrokeThicknessProperty =
        DependencyProperty.Register(nameof(StrokeThickness), typeof(double), typeof(ApertureBlade), new PropertyMetadata(1.0));
    /// <summary>
    /// These geometry fields carry results from CalculateArcEnd to CalculateCorner. The defaults
    /// shown here stay in use until NumberOfBlades first changes.
    /// </summary>
    private Point baseLine = new(40, 40);
    private Point centerOfArc = new(20, 45);
    private double internalAngle = 180.0 - 90.0 - 45.0;
    private double openAngle = 45.0 - 18.0;

    public ApertureBlade()
    {
        InitializeComponent();
    }

    public double Angle
    {
        get => (double)GetValue(AngleProperty);
        set => SetValue(AngleProperty, value);
    }

    public Point ArcEnd
    {
        get => (Point)GetValue(ArcEndProperty);
        set => SetValue(ArcEndProperty, value);
    }

    /// <summary>
    ///     Percentage to which the shutter is closed.
    /// </summary>
    /// <remarks>
    ///     0-30% is open.
    ///     30-40% is in transition.
    ///     40-100% is closed.
    /// </remarks>
    public double ClosedPercent
    {
        get => (double)GetValue(ClosedPercentProperty);
        set => SetValue(ClosedPercentProperty, value);
    }

    public Point Corner
    {
        get => (Point)GetValue(CornerProperty);
        set => SetValue(CornerProperty, value);
    }

    public Brush Fill
    {
        get => (Brush)GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }

    public Brush HoverFill
    {
        get => (Brush)GetValue(HoverFillProperty);
        set => SetValue(HoverFillProperty, value);
    }

    public Brush HoverStroke
    {
        get => (Brush)GetValue(HoverStrokeProperty);
        set => SetValue(HoverStrokeProperty, value);
    }

    public PathGeometry Icon
    {
        get => (PathGeometry)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public Point IconCenter
    {
        get => (Point)GetValue(IconCenterProperty);
        set => SetValue(IconCenterProperty, value);
    }

    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public int NumberOfBlades
    {
        get => (int)GetValue(NumberOfBladesProperty);
        set => SetValue(NumberOfBladesProperty, value);
    }

    public double ParentWidth
    {
        get => (double)GetValue(ParentWidthProperty);
        set => SetValue(ParentWidthProperty, value);
    }

    public double Scale
    {
        get => (double)GetValue(ScaleProperty);
        // Only OnParentWidthChanged sets this, because the setter is private.
        private set => SetValue(ScaleProperty, value);
    }

    public Brush Stroke
    {
        get => (Brush)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    public double StrokeThickness
    {
        get => (double)GetValue(StrokeThicknessProperty);
        set => SetValue(StrokeThicknessProperty, value);
    }

    private static void OnClosedPercentChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        var aperture = (ApertureBlade)d;
        aperture.CalculateCorner();
    }

    private static void OnIconChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
    }

    private static void OnNumberOfBladesChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        var aperture = (ApertureBlade)d;
        aperture.CalculateArcEnd();
        aperture.CalculateCorner();
    }

    private static void OnParentWidthChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        var aperture = (ApertureBlade)d;
        // A ParentWidth of 100 gives a Scale of 1, and a ParentWidth of 250 gives 2.5.
        aperture.Scale = (double)e.NewValue / 100.0;
    }

    private void CalculateArcEnd()
    {
        // Counts below 6 are raised to 6 through the property. That re-runs
        // OnNumberOfBladesChanged with 6 before this call continues with the same value.
        if (NumberOfBlades < 6)
            NumberOfBlades = 6;

        internalAngle = 360.0 / NumberOfBlades;
        // For up to ten blades the arc is narrowed by 11 − N degrees. With 6 blades the sector is
        // 60° and the arc is 60 − 5 = 55°; from 11 blades on, the arc spans the full 360/N.
        var internalAngle2 = internalAngle - (NumberOfBlades <= 10 ? 11 - NumberOfBlades : 0);
        // ArcEnd is the point 55° clockwise from the top of the circle: x = sin 55°·50 ≈ 40.96 and
        // y ≈ 28.68. It is stored as (40.96, −28.68) because screen Y grows downward.
        var x = Math.Sin(internalAngle2 / 180.0 * Math.PI) * 50.0;
        var y = Math.Cos(internalAngle2 / 180.0 * Math.PI) * 50.0;
        ArcEnd = new(x, -y);

        // baseLine is ArcEnd measured from the circle's top point (0, −50), which gives (40.96,
        // 21.32) for 6 blades. openAngle is its slope in degrees: atan(21.32/40.96) ≈ 27.5°.
        baseLine = new Point(x, 50.0 - y);
        openAngle = Math.Atan((50.0 - y) / x) / Math.PI * 180.0;
        // Dividing by 360 rather than 180 halves the arc angle, which places centerOfArc at the
        // arc's midpoint, about (23.09, −44.35) for 6 blades.
        centerOfArc = new(
            Math.Sin(internalAngle2 / 360.0 * Math.PI) * 50.0,
            -Math.Cos(internalAngle2 / 360.0 * Math.PI) * 50.0);
    }

    private void CalculateCorner()
    {
        // With 6 blades at ClosedPercent 40, the angle is 27.5 + (90 − 27.5)·0.4 = 52.5°, so
        // angleDiff is 25 and angle2 is 180 − 60 − 25 = 95.
        var angle = openAngle + ((closedAngle - openAngle) * (ClosedPercent / 100.0));
        var angleDiff = angle - openAngle;
        var angle2 = 180.0 - internalAngle - angleDiff;
        // Applies the law of sines with |baseLine| ≈ 46.18: length ≈ 46.18·sin 95°/sin 60° ≈ 53.1.
        // After shifting up by 50, Corner comes to about (32.3, −7.9).
        var length = (baseLine - new Point()).Length * Math.Sin(angle2 / 180.0 * Math.PI) / Math.Sin(internalAngle / 180.0 * Math.PI);
        Corner = new Point(
            Math.Cos(angle / 180.0 * Math.PI) * length,
            (Math.Sin(angle / 180.0 * Math.PI) * length) - 50.0);

        // Averages four points: centerOfArc, baseLine shifted up by 50, Corner, and (0, −50). The
        // last point adds nothing to X.
        IconCenter = new Point(
            (centerOfArc.X + baseLine.X + Corner.X) / 4.0,
            (centerOfArc.Y + (baseLine.Y - 50.0) + Corner.Y - 50.0) / 4.0);

        // Icon opacity is 0 below 30 %, 1 from 40 % on, and linear in between, so 35 % gives 0.5.
        IconPath.Opacity = ClosedPercent < 30.0
            ? 0.0
            : ClosedPercent >= 40.0
                ? 1.0
                : (ClosedPercent - 30.0) / 10.0;
    }
}
