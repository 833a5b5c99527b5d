using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for RecordingClock.xaml
    /// </summary>
    public partial class RecordingClock : UserControl
    {
        /// <summary>
        /// The current recording start time
        /// </summary>
        public TimeSpan RecordingTime { get => (TimeSpan)GetValue(RecordingTimeProperty); set => SetValue(RecordingTimeProperty, value); }
        
        /// <summary>
        /// Set this to true/false to start/stop the timer
        /// </summary>
        public bool? StartTimer
        {
            get => (bool?)GetValue(StartTimerProperty);
            // A true value resets the count and the shown time and starts ticking; false or null
            // stops it without clearing them.
            set
            {
                SetValue(StartTimerProperty, value);
                                
                if (value != null && value.Value)
                {
                    // Resetting here means a restart counts from zero again, not from the last
                    // stopped value.
                    RecordingSeconds = 0;
                    RecordingTime = TimeSpan.Zero;

                    recordingTimer.Start();
                }
                else
                {
                    recordingTimer.Stop();
                }
            }
        }

        /// <summary>
        /// The total number of seconds that the clock has been running
        /// </summary>
        public int RecordingSeconds { get; private set; }

        /// <summary>
        /// Registered without a default value, so the time shows zero until the first tick.
        /// </summary>
        public static DependencyProperty RecordingTimeProperty = DependencyProperty.Register("RecordingTime", typeof(TimeSpan), typeof(RecordingClock));
        public static DependencyProperty StartTimerProperty = DependencyProperty.Register("StartTimer", typeof(bool?), typeof(RecordingClock));

        private readonly DispatcherTimer recordingTimer;

        /// <summary>
        /// The timer is built here so the StartTimer setter can always reach it.
        /// </summary>
        public RecordingClock()
        {
            InitializeComponent();

            recordingTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1)
            };

            recordingTimer.Tick += RecordingTimer_Tick;
        }

        /// <summary>
        /// Counts the second first and then shows it, so the first tick shows 1 s.
        /// </summary>
        private void RecordingTimer_Tick(object sender, EventArgs e)
        {
            RecordingTime = TimeSpan.FromSeconds(++RecordingSeconds);
        }
    }
}
