using GalaSoft.MvvmLight.Command;
using Microsoft.Expression.Media;
using Microsoft.Expression.Shapes;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls
{
    public partial class IntervalsDisplay : UserControl, INotifyPropertyChanged
    {
        #region Public Fields
        // Used to alert 'A' timeline animation panel to play backward. For use with SB.Completed event.
        public static readonly RoutedEvent ABackwardEvent = EventManager.RegisterRoutedEvent(nameof(ABackward), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntervalsDisplay));

        // Used to alert 'A' timeline animation panel to start forward. For use with SB.Completed event.
        public static readonly RoutedEvent AForwardEvent = EventManager.RegisterRoutedEvent(nameof(AForward), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntervalsDisplay));

        // Margin of the cycle counter, set while drawing.
        public static readonly DependencyProperty CounterMarginProperty = DependencyProperty.Register(nameof(CounterMargin), typeof(Thickness), typeof(IntervalsDisplay));

        // Cycle count that occurs between taking stills. Settable in UI.
        public static readonly DependencyProperty CycleCountProperty = DependencyProperty.Register(nameof(CycleCount), typeof(int), typeof(IntervalsDisplay), new PropertyMetadata(0, DrawControl));

        // Diameter is calculated while drawing.
        public static readonly DependencyProperty DiameterProperty = DependencyProperty.Register(nameof(Diameter), typeof(double), typeof(IntervalsDisplay), new PropertyMetadata(1.0));

        // Elapsed must be updated every loop by the model.
        public static readonly DependencyProperty ElapsedProperty = DependencyProperty.Register(nameof(Elapsed), typeof(TimeSpan), typeof(IntervalsDisplay), new PropertyMetadata(TimeSpan.Zero, DrawControl));

        // Used to alert using panel to fade into view. For use with SB.Completed event.
        public static readonly RoutedEvent FadeInEvent = EventManager.RegisterRoutedEvent(nameof(FadeIn), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntervalsDisplay));

        // Settable in UI.
        public static readonly DependencyProperty idleBrushProperty = DependencyProperty.Register(nameof(IdleBrush), typeof(Brush), typeof(IntervalsDisplay), new PropertyMetadata(Brushes.DodgerBlue));

        // Idle time that occurs between taking stills. Settable in UI.
        public static readonly DependencyProperty IdleDurationProperty = DependencyProperty.Register(nameof(IdleDuration), typeof(TimeSpan), typeof(IntervalsDisplay), new PropertyMetadata(TimeSpan.Zero, DrawControl));

        // Must be aware of when loop is started.
        public static readonly DependencyProperty IsStartedProperty = DependencyProperty.Register(nameof(IsStarted), typeof(bool), typeof(IntervalsDisplay), new PropertyMetadata(false, DrawControl));

        // Used to alert 'overview' timeline animation panel to play backward. For use with SB.Completed event.
        public static readonly RoutedEvent OVBackwardEvent = EventManager.RegisterRoutedEvent(nameof(OVBackward), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntervalsDisplay));

        // Used to alert 'overview' timeline animation panel to start forward. For use with SB.Completed event.
        public static readonly RoutedEvent OVForwardEvent = EventManager.RegisterRoutedEvent(nameof(OVForward), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntervalsDisplay));

        // Recording duration can be updated by model at any time.
        public static readonly DependencyProperty RecordingDurationProperty = DependencyProperty.Register(nameof(RecordingDuration), typeof(TimeSpan), typeof(IntervalsDisplay), new PropertyMetadata(TimeSpan.Zero, DrawControl));

        // Whether the 'Stop-button' is shown.
        public static readonly DependencyProperty ShowStopButtonProperty = DependencyProperty.Register(nameof(ShowStopButton), typeof(bool), typeof(IntervalsDisplay), new PropertyMetadata(false));

        // Stills duration and period can be updated by the model at any time.
        public static readonly DependencyProperty StillsDurationProperty = DependencyProperty.Register(nameof(StillsDuration), typeof(TimeSpan), typeof(IntervalsDisplay), new PropertyMetadata(TimeSpan.Zero, DrawControl));

        // Stills-first can be updated by the model at any time.
        public static readonly DependencyProperty StillsFirstProperty = DependencyProperty.Register(nameof(StillsFirst), typeof(bool), typeof(IntervalsDisplay), new PropertyMetadata(false, DrawControl));

        // Stills-period can be updated by the model at any time.
        public static readonly DependencyProperty StillsPeriodProperty = DependencyProperty.Register(nameof(StillsPeriod), typeof(TimeSpan), typeof(IntervalsDisplay), new PropertyMetadata(TimeSpan.Zero, DrawControl));

        // Command to execute when 'Stop-button' has been clicked.
        public static readonly DependencyProperty StopCommandProperty = DependencyProperty.Register(nameof(StopCommand), typeof(ICommand), typeof(IntervalsDisplay));

        // Take-stills-while-recording can be updated by the model at any time.
        public static readonly DependencyProperty TakeStillsWhileRecordingProperty = DependencyProperty.Register(nameof(TakeStillsWhileRecording), typeof(bool), typeof(IntervalsDisplay), new PropertyMetadata(false, DrawControl));

        // Countdown before the loop starts. Can be updated by the model at any time.
        public static readonly DependencyProperty WaitToStartCountdownProperty = DependencyProperty.Register(nameof(WaitToStartCountdown), typeof(TimeSpan), typeof(IntervalsDisplay), new PropertyMetadata(TimeSpan.Zero));

        // Record-video can be updated by the model at any time.
        public static readonly DependencyProperty WillRecordVideoProperty = DependencyProperty.Register(nameof(WillRecordVideo), typeof(bool), typeof(IntervalsDisplay), new PropertyMetadata(false, DrawControl));

        // Record-stills can be updated by the model at any time.
        public static readonly DependencyProperty WillTakeStillsProperty = DependencyProperty.Register(nameof(WillTakeStills), typeof(bool), typeof(IntervalsDisplay), new PropertyMetadata(false, DrawControl));
        #endregion Public Fields

        #region Public Properties
        /// <summary>
        /// Bound to either the 'A' or the overview tick panel depending on the mode. Rebuilt on
        /// each draw.
        /// </summary>
        public ObservableCollection<Arc> TickArcs { get; } = new ObservableCollection<Arc>();

        public Thickness CounterMargin
        {
            get => (Thickness)GetValue(CounterMarginProperty);
            set => SetValue(CounterMarginProperty, value);
        }

        public int CycleCount
        {
            get => (int)GetValue(CycleCountProperty);
            set => SetValue(CycleCountProperty, value);
        }

        public double Diameter
        {
            get => (double)GetValue(DiameterProperty);
            set => SetValue(DiameterProperty, value);
        }

        public TimeSpan Elapsed
        {
            get => (TimeSpan)GetValue(ElapsedProperty);
            set => SetValue(ElapsedProperty, value);
        }

        public Brush IdleBrush
        {
            get => (Brush)GetValue(idleBrushProperty);
            set => SetValue(idleBrushProperty, value);
        }

        public TimeSpan IdleDuration
        {
            get => (TimeSpan)GetValue(IdleDurationProperty);
            set => SetValue(IdleDurationProperty, value);
        }

        public bool IsStarted
        {
            get => (bool)GetValue(IsStartedProperty);
            set => SetValue(IsStartedProperty, value);
        }

        public TimeSpan RecordingDuration
        {
            get => (TimeSpan)GetValue(RecordingDurationProperty);
            set => SetValue(RecordingDurationProperty, value);
        }

        public bool ShowStopButton
        {
            get => (bool)GetValue(ShowStopButtonProperty);
            set => SetValue(ShowStopButtonProperty, value);
        }

        public TimeSpan StillsDuration
        {
            get => (TimeSpan)GetValue(StillsDurationProperty);
            set => SetValue(StillsDurationProperty, value);
        }

        public bool StillsFirst
        {
            get => (bool)GetValue(StillsFirstProperty);
            set => SetValue(StillsFirstProperty, value);
        }

        public TimeSpan StillsPeriod
        {
            get => (TimeSpan)GetValue(StillsPeriodProperty);
            set => SetValue(StillsPeriodProperty, value);
        }

        public ICommand StopCommand
        {
            get => (ICommand)GetValue(StopCommandProperty);
            set => SetValue(StopCommandProperty, value);
        }

        public bool TakeStillsWhileRecording
        {
            get => (bool)GetValue(TakeStillsWhileRecordingProperty);
            set => SetValue(TakeStillsWhileRecordingProperty, value);
        }

        public TimeSpan WaitToStartCountdown
        {
            get => (TimeSpan)GetValue(WaitToStartCountdownProperty);
            set => SetValue(WaitToStartCountdownProperty, value);
        }

        public bool WillRecordVideo
        {
            get => (bool)GetValue(WillRecordVideoProperty);
            set => SetValue(WillRecordVideoProperty, value);
        }

        public bool WillTakeStills
        {
            get => (bool)GetValue(WillTakeStillsProperty);
            set => SetValue(WillTakeStillsProperty, value);
        }
        #endregion Public Properties

        #region Public Constructors
        public IntervalsDisplay()
        {
            InitializeComponent();
            // Draws once at construction so the ring has a layout before any bound property
            // changes. The empty event args are never read by DrawControl.
            DrawControl(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion Public Constructors

        #region Public Events
        public event PropertyChangedEventHandler PropertyChanged;


        // Used to alert panel 'A' to go backward. For use with SB.Completed event.
        private event RoutedEventHandler ABackward
        {
            add => AddHandler(ABackwardEvent, value);
            remove => RemoveHandler(ABackwardEvent, value);
        }

        // Used to alert panel 'A' to go forward. For use with SB.Completed event.
        private event RoutedEventHandler AForward
        {
            add => AddHandler(AForwardEvent, value);
            remove => RemoveHandler(AForwardEvent, value);
        }

        // Used to alert panel 'Cycle' to begin its fade-in.
        private event RoutedEventHandler FadeIn
        {
            add => AddHandler(FadeInEvent, value);
            remove => RemoveHandler(FadeInEvent, value);
        }

        // Used to alert panel 'O' to go backward. For use with SB.Completed event.
        private event RoutedEventHandler OVBackward
        {
            add => AddHandler(OVBackwardEvent, value);
            remove => RemoveHandler(OVBackwardEvent, value);
        }

        // Used to alert panel 'O' to go forward. For use with SB.Completed event.
        private event RoutedEventHandler OVForward
        {
            add => AddHandler(OVForwardEvent, value);
            remove => RemoveHandler(OVForwardEvent, value);
        }
        #endregion Public Events

        #region Public Methods
        // Sets 'A' timeline to move rearward.
        public void RaiseABackwardEvent()
        {
            ActionGrid.RaiseEvent(new RoutedEventArgs(ABackwardEvent));
        }

        // Sets 'A' timeline to move forward.
        public void RaiseAForwardEvent()
        {
            ActionGrid.RaiseEvent(new RoutedEventArgs(AForwardEvent));
        }

        // Sets 'Cycle' timeline to fade into view.
        public void RaiseFadeInEvent()
        {
            CycleGrid.RaiseEvent(new RoutedEventArgs(FadeInEvent));
        }

        // Sets 'O' timeline to move rearward.
        public void RaiseOVBackwardEvent()
        {
            OverviewGrid.RaiseEvent(new RoutedEventArgs(OVBackwardEvent));
        }

        // Sets 'O' timeline to move forward.
        public void RaiseOVForwardEvent()
        {
            OverviewGrid.RaiseEvent(new RoutedEventArgs(OVForwardEvent));
        }
        #endregion Public Methods

        #region Protected Methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        #endregion Protected Methods

        #region Private Fields
        /// <summary>
        /// 500 / 300 ≈ 1.667. A 600 x 300 control is clamped to 500 x 300, and the diameter becomes
        /// 300.
        /// </summary>
        private static readonly double DrawSpaceAspectRatio = 1.667; // Dims aspect ratio numerator of 500px over denominator of 300px.

        /// <summary>
        /// Above a 75 % idle share the action would be a thin sliver of the ring, so it gets its
        /// own ring.
        /// </summary>
        private static readonly double SeparateThreshold = 0.75; // Idle share of the cycle above which the action is drawn separately.

        private bool drawActionSeparately;

        private bool isIdle;
        #endregion Private Fields

        #region Private Methods
        /// <summary>
        /// Shared change callback for every property that affects the ring, so each Elapsed tick
        /// from the model rebuilds the whole display. `d` must be an IntervalsDisplay, because `id`
        /// is used without a null check.
        /// </summary>
        private static void DrawControl(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Capture any and all properties that might affect the display.
            IntervalsDisplay id = d as IntervalsDisplay;
            bool rv = (bool)d.GetValue(WillRecordVideoProperty);
            bool rs = (bool)d.GetValue(WillTakeStillsProperty);
            int cyc = (int)d.GetValue(CycleCountProperty);
            TimeSpan idl = (TimeSpan)d.GetValue(IdleDurationProperty);
            // Disabled features count as zero time, so they add nothing to the action or cycle
            // length.
            TimeSpan rd = rv ? (TimeSpan)d.GetValue(RecordingDurationProperty) : TimeSpan.Zero;
            TimeSpan sd = rs ? (TimeSpan)d.GetValue(StillsDurationProperty) : TimeSpan.Zero;
            TimeSpan sp = rs ? (TimeSpan)d.GetValue(StillsPeriodProperty) : TimeSpan.Zero;
            TimeSpan el = (TimeSpan)d.GetValue(ElapsedProperty);
            bool sf = (bool)d.GetValue(StillsFirstProperty);
            // Overlap applies only when both video and stills are enabled.
            bool sr = (bool)d.GetValue(TakeStillsWhileRecordingProperty) && rv && rs;
            // Width and Height are NaN unless set explicitly, so the ActualWidth and ActualHeight
            // of the layout are not used here.
            double wid = (double)d.GetValue(WidthProperty);
            double hei = (double)d.GetValue(HeightProperty);

            // Fit width and height to the draw space aspect ratio.
            if (wid > hei * DrawSpaceAspectRatio)
            {
                wid = hei * DrawSpaceAspectRatio;
            }
            else
            {
                hei = wid / DrawSpaceAspectRatio;
            }
            // The ring fits the shorter side of the clamped draw space.
            double dia = wid > hei ? hei : wid;

            // Fall back to a default diameter when the size is not set (NaN), with a draw space of
            // DrawSpaceAspectRatio around it, so the margins below are not NaN either.
            if (dia != dia)
            {
                dia = 130;
                wid = dia * DrawSpaceAspectRatio;
                hei = dia;
            }
            d.SetValue(DiameterProperty, dia);

            // Action duration: stills taken while recording overlap the recording, otherwise they follow each other.
            TimeSpan aw = sr
                ? (sd > rd ? sd : rd)
                : rd + sd;
            TimeSpan cycle = idl + aw; // Cycle duration is idle plus action duration.

            // Set cycle duration to arbitrary minute when cycle duration is 0...
            if (cycle == TimeSpan.Zero)
            {
                cycle = TimeSpan.FromMinutes(1);
                idl = cycle;
            }

            // With 90 s idle and a 10 s action, the idle fraction is 0.9 and the idle arc starts
            // at 36°.
            double orb = idl.TotalMilliseconds / cycle.TotalMilliseconds; // Idle fraction of the cycle.
            double crr = 360 * (1 - orb); // Start angle of the idle arc when the action is drawn separately.
            double ocr = rd.TotalMilliseconds / cycle.TotalMilliseconds; // Recording fraction of the cycle.
            double osr = sd.TotalMilliseconds / cycle.TotalMilliseconds; // Stills fraction of the cycle.
            double osp = sp.TotalMilliseconds / cycle.TotalMilliseconds; // Stills period fraction of the cycle.
            // These are shares of the action alone, used by the 'A' ring when it is drawn on its
            // own.
            double acr = rd.TotalMilliseconds / aw.TotalMilliseconds; // Recording fraction of the action.
            double asr = sd.TotalMilliseconds / aw.TotalMilliseconds; // Stills fraction of the action.
            double asp = sp.TotalMilliseconds / aw.TotalMilliseconds; // Stills period fraction of the action.
            double ael = (el.TotalMilliseconds % cycle.TotalMilliseconds) / cycle.TotalMilliseconds; // Elapsed fraction of the current cycle.

            // For a 500 x 300 space the shift is 200 / 1.5 ≈ 133.3 px. Left and right margins of
            // this size push the two rings apart.
            double off = (wid - hei) / 1.5d; // Increase 1.5d to reduce shift to compensate for apparent over-correction. As limit-1.5 approaches, shift becomes exageratedly large.
            var fl = new Thickness(0, 0, off, 0); // Counter margin while acting.
            var fr = new Thickness(off, 0, 0, 0); // Counter margin while idle.
            // Insets the counter by the space left over after the ring. This is zero when the
            // height is the shorter side.
            var bn = new Thickness(hei - dia, hei - dia, hei - dia, hei - dia); // Counter margin in the combined display.
            var lh = new Thickness(0, 0, off, 0); // 'A' grid margin when drawn separately.
            var rh = new Thickness(off, 0, 0, 0); // OV grid margin when drawn separately.
            var za = new Thickness(0, 0, 0, 0); // Zero margin to render display without offset.
            Thickness tk = za; // Margin of the tick marks.

            // Stills and recording are stacked with no idle time.
            bool st = (rs && idl == TimeSpan.Zero && (!rv || sr && sd >= rd));

            // Switch between separate and combined display when the idle share crosses the threshold.
            if (id.drawActionSeparately != (orb > SeparateThreshold && orb < 1))
            {
                id.drawActionSeparately = orb > SeparateThreshold && orb < 1;

                if (id.drawActionSeparately)
                {
                    id.RaiseOVBackwardEvent(); // FIRST thing to do is to initiate fade-out of OV timeline path.
                    id.RaiseAForwardEvent(); // SECOND thing to do is to initiate fade-in of A timeline path.
                    id.OverviewGrid.SetValue(Panel.ZIndexProperty, -10); // THIRD thing to do is to put the OV timeline path behind the A timeline path.
                    id.isIdle = false; // The A path now shows, so an idle cycle swaps below.
                }
                else
                {
                    // Only the overview fade is reversed here. The 'A' grid is hidden further down
                    // by collapsing it.
                    id.RaiseOVForwardEvent(); // Bring the OV timeline path back.
                }
            }

            // The counter ring is shown only while the loop runs.
            id.CycleGrid.Visibility = (bool)d.GetValue(IsStartedProperty) ? Visibility.Visible : Visibility.Collapsed;

            // Reset to default parameters of animation display that might have changed between previous draw and this one.
            id.OverviewGrid.Height = dia;
            id.OverviewGrid.Width = dia;
            id.ActionGrid.Height = dia;
            id.ActionGrid.Width = dia;
            id.CycleElapsedArc.Width = dia * 0.58;
            id.CycleElapsedArc.Height = dia * 0.58;

            // SEPARATE state shows the action arc for stills and recording apart from the overview arc.
            if (id.drawActionSeparately)
            {
                // The remainder of elapsed over the cycle gives the position inside the current
                // cycle. With a 100 s cycle, a 10 s action and 215 s elapsed, the position is 15
                // s, which is past the action, so the display is idle.
                bool pa = (el.TotalSeconds % cycle.TotalSeconds) >= aw.TotalSeconds; // Whether the current position in the cycle is past the action, i.e. idle.
                // As with the mode switch, the grids swap only on a change between idle and
                // action. This keeps the fades from restarting on every tick.
                if (id.isIdle != pa)
                {
                    id.isIdle = pa;

                    if (id.isIdle)
                    {
                        id.RaiseOVForwardEvent();
                        id.RaiseABackwardEvent();
                        id.OverviewGrid.SetValue(Panel.ZIndexProperty, 10);
                    }
                    else
                    {
                        id.RaiseOVBackwardEvent();
                        id.RaiseAForwardEvent();
                        id.OverviewGrid.SetValue(Panel.ZIndexProperty, -10);
                    }
                    // The counter restarts its fade from fully transparent at each swap, hiding
                    // the jump of its margin to the other side.
                    id.RaiseFadeInEvent();
                }
                id.ActionGrid.Visibility = Visibility.Visible;
                id.OverviewGrid.Margin = rh;
                id.ActionGrid.Margin = lh;
                // Keeps the counter above both rings whatever their order. The stop button at 30
                // stays above it.
                id.CycleGrid.SetValue(Panel.ZIndexProperty, 20);

                // The elapsed share is measured against the ring the counter sits on: the whole
                // cycle while idle, the action alone while acting. With a 10 s action and 4 s
                // elapsed, the share is 0.4.
                if (pa) // IF idle, place CycleCount on the overview side.
                {
                    d.SetValue(CounterMarginProperty, fr);
                    ael = (el.TotalMilliseconds % cycle.TotalMilliseconds) / cycle.TotalMilliseconds;
                }
                else
                {
                    d.SetValue(CounterMarginProperty, fl);
                    ael = (el.TotalMilliseconds % cycle.TotalMilliseconds) / aw.TotalMilliseconds;
                }
                // Both ItemsControls use the one TickArcs collection, so only one may have it as
                // its source at a time.
                id.OVTicks.ItemsSource = null;
                id.ATicks.ItemsSource = id.TickArcs;
            } // COMBINED state will show one 100% circle for recording, stills and idle.
            else
            {
                id.OverviewGrid.Margin = za;
                id.ActionGrid.Margin = za;
                d.SetValue(CounterMarginProperty, bn);
                id.ActionGrid.Visibility = Visibility.Collapsed;
                id.ATicks.ItemsSource = null;
                id.OVTicks.ItemsSource = id.TickArcs;
            }

            // A zero share is drawn as a full elapsed ring rather than an empty one.
            if (ael == 0)
            {
                ael = 1;
            }
            // Tick arcs are rebuilt from scratch on every draw. Their count follows the current
            // stills duration and period.
            id.TickArcs.Clear();

            // A zero period would never advance the loop below, so ticks need a positive period.
            if (sp > TimeSpan.Zero)
            {
                // The offset is the part of a period carried over from previous cycles. With 3
                // cycles, 10 s of stills and a 4 s period, the offset is 30 % 4 = 2 s, so the
                // first tick falls at 2 s.
                TimeSpan hang = st ? TimeSpan.FromSeconds((cyc * sd.TotalSeconds) % sp.TotalSeconds) : TimeSpan.Zero; // Offset of the first tick when stacked.
                // One tick per period boundary strictly inside the stills duration. With 10 s of
                // stills, a 4 s period and no offset, ticks fall at 4 s and 8 s. A tick landing
                // exactly at the end gets none.
                for (TimeSpan now = sp - hang; now < sd; now += sp)
                {
                    id.TickArcs.Add(new Arc()
                    {
                        Width = dia * 0.75,
                        Height = dia * 0.75,
                        Stretch = Stretch.None,
                        StartAngle = 0,
                        EndAngle = 0,
                        Margin = tk,
                        ArcThicknessUnit = UnitType.Percent,
                        ArcThickness = 0.2,
                        Fill = new SolidColorBrush(Color.FromArgb(224, 00, 64, 00)),
                    });
                }
            }

            if (sr) // IF taking stills while recording, stills and recording arcs overlap from the same start.
            {
                // Neither arc is offset when overlapping, so both start at the top together.
                id.OVStillsArc.StartAngle = 0;
                id.OVRecordingArc.StartAngle = 0;
                id.OVStillsArc.EndAngle = 360 * osr;
                id.OVRecordingArc.EndAngle = 360 * ocr;
                // Overlapping arcs share a start angle. The stills ring is drawn smaller and
                // thicker than the recording ring so both stay visible where they overlap.
                id.OVStillsArc.Width = id.OverviewGrid.Width * 0.8;
                id.OVStillsArc.Height = id.OverviewGrid.Width * 0.8;
                id.OVStillsArc.ArcThickness = 0.25;
                id.OVRecordingArc.ArcThickness = 0.2;

                id.AStillsArc.StartAngle = 0;
                id.ARecordingArc.StartAngle = 0;
                id.AStillsArc.EndAngle = 360 * asr;
                id.ARecordingArc.EndAngle = 360 * acr;
                id.AStillsArc.Width = id.ActionGrid.Width * 0.8;
                id.AStillsArc.Height = id.ActionGrid.Width * 0.8;
                id.AStillsArc.ArcThickness = 0.25;
                id.ARecordingArc.ArcThickness = 0.2;
            }
            else // NOT taking stills while recording, stills and recording arcs follow each other.
            {
                // Sequential arcs go back to full size and equal thickness, because an earlier
                // overlapping draw may have shrunk them.
                id.OVStillsArc.Width = id.OverviewGrid.Width;
                id.OVStillsArc.Height = id.OverviewGrid.Width;
                id.OVStillsArc.ArcThickness = 0.4;
                id.OVRecordingArc.ArcThickness = 0.4;
                id.AStillsArc.Width = id.ActionGrid.Width;
                id.AStillsArc.Height = id.ActionGrid.Width;
                id.AStillsArc.ArcThickness = 0.4;
                id.ARecordingArc.ArcThickness = 0.4;

                if (sf) // IF StillsFirst, show stills first, then video capture.
                {
                    id.OVStillsArc.StartAngle = 0; // 1st start angle is at top of circle (standard clock position)
                    id.OVStillsArc.EndAngle = id.OVStillsArc.StartAngle + 360 * osr; // 1st end angle is the stills fraction of the cycle.
                    id.OVRecordingArc.StartAngle = id.OVStillsArc.EndAngle; // 2nd start angle where stills end and video capture start.
                    id.OVRecordingArc.EndAngle = id.OVRecordingArc.StartAngle + 360 * ocr; // 2nd end angle adds the recording fraction of the cycle.
                    id.AStillsArc.StartAngle = 0; // 1st start angle is at top of circle (standard clock position)
                    id.AStillsArc.EndAngle = id.AStillsArc.StartAngle + 360 * asr; // 1st end angle is the stills fraction of the action.
                    id.ARecordingArc.StartAngle = id.AStillsArc.EndAngle; // 2nd start angle where stills end and video capture start.
                    id.ARecordingArc.EndAngle = id.ARecordingArc.StartAngle + 360 * acr; // 2nd end angle adds the recording fraction of the action.
                }
                else // IF StillsFirst is false, show video capture first, then stills.
                {
                    id.OVRecordingArc.StartAngle = 0;// 1st start angle is at top of circle (standard clock position)
                    id.OVRecordingArc.EndAngle = id.OVRecordingArc.StartAngle + 360 * ocr; // 1st end angle is the recording fraction of the cycle.
                    id.OVStillsArc.StartAngle = id.OVRecordingArc.EndAngle; // 2nd start angle where video capture ends and stills start.
                    id.OVStillsArc.EndAngle = id.OVStillsArc.StartAngle + 360 * osr; // 2nd end angle adds the stills fraction of the cycle.
                    id.ARecordingArc.StartAngle = 0; // 1st start angle is at top of circle (standard clock position)
                    id.ARecordingArc.EndAngle = id.ARecordingArc.StartAngle + 360 * acr; // 1st end angle is the recording fraction of the action.
                    id.AStillsArc.StartAngle = id.ARecordingArc.EndAngle; // 2nd start angle where video capture ends and stills start.
                    id.AStillsArc.EndAngle = id.AStillsArc.StartAngle + 360 * asr; // 2nd end angle adds the stills fraction of the action.
                }
            }
            // The overview ring always closes at 360°, so idle fills the rest of the circle.
            id.OVIdleArc.EndAngle = 360; // The idle arc always ends at the top of the circle.

            // Idle arc starts after the action, or at the idle share when the action is drawn separately.
            id.OVIdleArc.StartAngle = id.drawActionSeparately ? crr : id.OVStillsArc.EndAngle > id.OVRecordingArc.EndAngle ? id.OVStillsArc.EndAngle : id.OVRecordingArc.EndAngle;

            // Ticks are created for any positive period but are positioned only from one second
            // up. Below that they keep the 0–0 angles they were created with.
            if (sp >= TimeSpan.FromSeconds(1))
            {
                // Place each tick mark at its stills period position.
                for (int i = 0; i < id.TickArcs.Count; i++)
                {
                    // The carried-over stills offset is turned into degrees of the whole cycle. A
                    // 2 s offset in a 100 s cycle gives 7.2°.
                    double hang = st ? ((cyc * sd.TotalSeconds) % sp.TotalSeconds) / cycle.TotalSeconds * 360 : 0;
                    // Tick i sits one period per step past the stills start, measured on whichever
                    // ring shows the ticks. A period share of 0.04 places ticks 14.4° apart.
                    id.TickArcs[i].StartAngle = id.drawActionSeparately ? id.AStillsArc.StartAngle - hang + (i + 1) * 360 * asp : id.OVStillsArc.StartAngle - hang + (i + 1) * 360 * osp;
                    // Each tick is a fixed 2° wedge, independent of the ring size.
                    id.TickArcs[i].EndAngle = id.TickArcs[i].StartAngle + 2;
                }
            }

            // Handle the transparent moving gray arc that displays the elapsed part of the cycle or action.
            id.CycleElapsedArc.StartAngle = 0;
            // The share is taken within the current cycle, so it stays below one full turn.
            id.CycleElapsedArc.EndAngle = 360 * ael;
        }

        /// <summary>
        /// No property in this class raises this event.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Private Methods
    }
}
