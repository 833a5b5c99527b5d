/*
 * Represents a ring of blades as a collection of ApertureBladeVM view models, one per blade, and
 * keeps that collection in step with this control's own properties. A change to Icons, Names or
 * NumberOfBlades rebuilds the whole collection, pairing the i-th icon and name with the i-th blade
 * and rotating each blade by an equal share of 360 degrees. ClosedPercent is pushed into every
 * blade when it changes and again after each rebuild. A click reported by a blade view model sets
 * SelectedBlade, which moves the IsSelected flag, and then bubbles out as the BladeClicked routed
 * event. BaseSize keeps the control square.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SymeBex.NorreTro.ViewModels;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for ApertureRadial.xaml
    /// </summary>
    public partial class ApertureRadial : UserControl
    {

        public static readonly DependencyProperty BaseSizeProperty
            = DependencyProperty.Register("BaseSize", typeof(double), typeof(ApertureRadial), new PropertyMetadata(100.0, OnBaseSizeChanged));
        public static readonly RoutedEvent BladeClickedEvent
            = EventManager.RegisterRoutedEvent("BladeClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ApertureRadial));
        /// <summary>
        /// InitializeBlades replaces this collection with a new instance instead of clearing it, so
        /// anything bound to Blades sees a property change on every rebuild.
        /// </summary>
        public static readonly DependencyProperty BladesProperty
            = DependencyProperty.Register("Blades", typeof(ObservableCollection<ApertureBladeVM>), typeof(ApertureRadial), new PropertyMetadata(new ObservableCollection<ApertureBladeVM>()));
        public static readonly DependencyProperty ClosedPercentProperty
            = DependencyProperty.Register("ClosedPercent", typeof(double), typeof(ApertureRadial), new PropertyMetadata(40.0, OnClosedPercentChanged));
        public static readonly DependencyProperty FillProperty
                = DependencyProperty.Register("Fill", typeof(Brush), typeof(ApertureRadial), new PropertyMetadata(Brushes.DodgerBlue));
        public static readonly DependencyProperty HoverFillProperty
            = DependencyProperty.Register("HoverFill", typeof(Brush), typeof(ApertureRadial), new PropertyMetadata(Brushes.DeepSkyBlue));
        public static readonly DependencyProperty HoverStrokeProperty
            = DependencyProperty.Register("HoverStroke", typeof(Brush), typeof(ApertureRadial), new PropertyMetadata(Brushes.White));
        public static readonly DependencyProperty IconsProperty
            = DependencyProperty.Register("Icons", typeof(IEnumerable<PathGeometry>), typeof(ApertureRadial), new PropertyMetadata(new List<PathGeometry>(), OnIconsChanged));
        public static readonly DependencyProperty NamesProperty
            = DependencyProperty.Register("Names", typeof(IEnumerable<string>), typeof(ApertureRadial), new PropertyMetadata(new List<string>(), OnNamesChanged));
        /// <summary>
        /// The default of 2 does not invoke OnNumberOfBladesChanged, so no blades exist until
        /// Icons, Names or NumberOfBlades is set.
        /// </summary>
        public static readonly DependencyProperty NumberOfBladesProperty
            = DependencyProperty.Register("NumberOfBlades", typeof(int), typeof(ApertureRadial), new PropertyMetadata(2, OnNumberOfBladesChanged));
        public static readonly DependencyProperty SelectedBladeProperty
            = DependencyProperty.Register("SelectedBlade", typeof(ApertureBladeVM), typeof(ApertureRadial), new PropertyMetadata(null, OnBladeSelected));
        public static readonly DependencyProperty SelectedFillProperty
            = DependencyProperty.Register("SelectedFill", typeof(Brush), typeof(ApertureRadial), new PropertyMetadata(Brushes.DarkBlue));
        public static readonly DependencyProperty StrokeProperty
            = DependencyProperty.Register("Stroke", typeof(Brush), typeof(ApertureRadial), new PropertyMetadata(Brushes.White));
        public static readonly DependencyProperty StrokeThicknessProperty
            = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(ApertureRadial), new PropertyMetadata(1.0));

        public ApertureRadial()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler BladeClicked
        {
            add => AddHandler(BladeClickedEvent, value);
            remove => RemoveHandler(BladeClickedEvent, value);
        }

        public double BaseSize
        {
            get => (double)GetValue(BaseSizeProperty);
            set => SetValue(BaseSizeProperty, value);
        }

        public ObservableCollection<ApertureBladeVM> Blades
        {
            get => (ObservableCollection<ApertureBladeVM>)GetValue(BladesProperty);
            set => SetValue(BladesProperty, value);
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

        public IEnumerable<PathGeometry> Icons
        {
            get => (IEnumerable<PathGeometry>)GetValue(IconsProperty);
            set => SetValue(IconsProperty, value);
        }

        public IEnumerable<string> Names
        {
            get => (IEnumerable<string>)GetValue(NamesProperty);
            set => SetValue(NamesProperty, value);
        }

        public int NumberOfBlades
        {
            get => (int)GetValue(NumberOfBladesProperty);
            // The minimum of 6 applies only to assignments through this property; values set
            // through SetValue, including bindings, bypass this setter.
            set => SetValue(NumberOfBladesProperty, Math.Max(value, 6));
        }

        public ApertureBladeVM SelectedBlade
        {
            get => (ApertureBladeVM)GetValue(SelectedBladeProperty);
            set => SetValue(SelectedBladeProperty, value);
        }

        public Brush SelectedFill
        {
            get => (Brush)GetValue(SelectedFillProperty);
            set => SetValue(SelectedFillProperty, value);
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

        /// <summary>
        /// Passes the same percentage to every current blade view model, each of which handles its
        /// own geometry.
        /// </summary>
        public void OpenCloseBlades(double closedPercent)
        {
            foreach (var blade in Blades)
            {
                blade.ClosedPercent = closedPercent;
            }
        }

        /// <summary>
        /// The routed event carries the blade's Name as its Source, so handlers read the name
        /// rather than the view model.
        /// </summary>
        internal void RaiseBladeClicked(ApertureBladeVM blade)
        {
            var result = new RoutedEventArgs(BladeClickedEvent, blade.Name);
            // SelectedBlade is updated before the event is raised, so handlers already see the new
            // selection.
            SelectedBlade = blade;
            RaiseEvent(result);
        }

        private static void OnBaseSizeChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var aperture = (ApertureRadial)d;
            aperture.Width = (double)e.NewValue;
            aperture.Height = (double)e.NewValue;
        }

        private static void OnBladeSelected(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Either side may be null, for example on the first selection or when the selection is
            // cleared, and only a non-null view model has its flag changed.
            if (e.OldValue is ApertureBladeVM oldVm)
                oldVm.IsSelected = false;

            if (e.NewValue is ApertureBladeVM newVm)
                newVm.IsSelected = true;
        }

        private static void OnClosedPercentChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var aperture = (ApertureRadial)d;
            aperture.OpenCloseBlades((double)e.NewValue);
        }

        private static void OnIconsChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var aperture = (ApertureRadial)d;
            aperture.InitializeBlades();

        }

        private static void OnNamesChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var aperture = (ApertureRadial)d;
            aperture.InitializeBlades();

        }

        private static void OnNumberOfBladesChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var aperture = (ApertureRadial)d;
            aperture.InitializeBlades();
        }

        private void InitializeBlades()
        {
            // With 6 blades, angle is 60, and the blades are rotated to −30, 30, 90, 150, 210 and
            // 270 degrees, so blade 0 is centred on 0°.
            var angle = 360.0 / NumberOfBlades;
            // Both sequences are read once here. A shorter list leaves the remaining blades with a
            // null icon or an empty name, and extra entries are ignored.
            var iconArray = Icons.ToArray();
            var namesArray = Names.ToArray();
            Blades = new ObservableCollection<ApertureBladeVM>();
            for (var i = 0; i < NumberOfBlades; i++)
            {
                var icon = iconArray.Length > i ? iconArray[i] : null;
                var name = namesArray.Length > i ? namesArray[i] : string.Empty;
                // Brushes, Foreground and StrokeThickness are copied at build time. Changing Fill
                // or Stroke afterwards does not reach existing blades until the next rebuild.
                Blades.Add(
                    new ApertureBladeVM
                    {
                        NumberOfBlades = NumberOfBlades,
                        Angle = (-angle / 2.0) + (i * angle),
                        Icon = icon,
                        Name = name,
                        Fill = Fill,
                        Stroke = Stroke,
                        HoverFill = HoverFill,
                        Foreground = Foreground,
                        HoverStroke = HoverStroke,
                        StrokeThickness = StrokeThickness
                    });
            }

            foreach (var blade in Blades)
            {
                // The handler casts the sender back to the view model and routes it through
                // RaiseBladeClicked, which updates the selection and raises the routed event.
                blade.BladeClicked += (s, _) => RaiseBladeClicked(s as ApertureBladeVM);
            }

            // Newly built blades get the current ClosedPercent, because OnClosedPercentChanged
            // only runs when that value changes.
            OpenCloseBlades(ClosedPercent);
        }
    }
}
