/*
 * Makes a Button that, while IsRepeat is on, runs its command itself: once on mouse press, then on
 * every DispatcherTimer tick of Interval milliseconds until release. The command is moved out of
 * Command into repeatCommand, by the IsRepeat setter or on the first press, so the Button's own
 * click does not run it a second time. Switching IsRepeat off puts it back. RepeatMouseDown and
 * RepeatMouseUp are raised around each press.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Логика взаимодействия для SoldeNiaButton.xaml
    /// </summary>
    public partial class SoldeNiaButton : Button
    {
        // Made with the button, before InitializeComponent, so IntervalChanged always finds it.
        DispatcherTimer repeatTimer = new DispatcherTimer();
        public event EventHandler RepeatMouseDown;
        public event EventHandler RepeatMouseUp;
        /// <summary>
        /// Keeps the command taken from Command; it stays set after Command is restored.
        /// </summary>
        ICommand repeatCommand;

        /// <summary>
        /// This is registered on this type, so it is a separate property from Helpable's HelpKey
        /// and has no change callback that hooks help.
        /// </summary>
        public static readonly DependencyProperty HelpKeyProperty =
            DependencyProperty.RegisterAttached(
                "HelpKey",
                typeof(string),
                typeof(SoldeNiaButton),
                 new PropertyMetadata(string.Empty));

        public int Interval
        {
            get { return (int)GetValue(IntervalProperty); }
            set
            {
                SetValue(IntervalProperty, value);
            }
        }
        public bool IsRepeat
        {
            get { return (bool)GetValue(IsRepeatProperty); }
            // WPF sets IsRepeat from XAML or a binding through SetValue and skips this setter,
            // which is why the press handler also moves Command.
            set {
                SetValue(IsRepeatProperty, value);
                if (value)
                {
                    if (this.Command != null)
                    {
                        repeatCommand = this.Command;
                        this.Command = null;
                    }
                }
                else
                {
                    if (repeatCommand != null)
                    {
                        this.Command = repeatCommand;
                    }
                }
            }
        }
        public string HelpKey
        {
            get { return (string)GetValue(HelpKeyProperty); }
            set { SetValue(HelpKeyProperty, value); }
        }

        public SoldeNiaButton()
        {
            InitializeComponent();

            // IntervalChanged fires only on a change, so an Interval left at its default never
            // reaches the timer; this line gives the timer 1000 ms in that case.
            repeatTimer.Interval = TimeSpan.FromMilliseconds(Interval);
            repeatTimer.Tick += timer_Tick;
        }
        /// <summary>
        /// IntervalChanged hands each new value to the repeat timer, so an Interval set in XAML or
        /// by a binding reaches it too.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(int), typeof(SoldeNiaButton), new PropertyMetadata(1000, IntervalChanged));
        public static readonly DependencyProperty IsRepeatProperty =
            DependencyProperty.Register("IsRepeat", typeof(bool), typeof(SoldeNiaButton), new PropertyMetadata(false));

        static void IntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Console.WriteLine("Interval: " + e.NewValue);
            ((SoldeNiaButton)d).repeatTimer.Interval = TimeSpan.FromMilliseconds((int)e.NewValue);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            if (repeatCommand != null)
            {
                repeatCommand.Execute(this.CommandParameter);
            }
        }

        /// <summary>
        /// As a preview handler it runs before the Button's own click handling, which then finds
        /// Command null. With Interval 200 and a one-second hold, the command runs once at press
        /// and about five more times from ticks.
        /// </summary>
        private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsRepeat)
                return;

            if (RepeatMouseDown != null)
                RepeatMouseDown(this, EventArgs.Empty);

            if (this.Command != null)
            {
                repeatCommand = this.Command;
                this.Command = null;
            }
            if (repeatCommand != null)
                repeatCommand.Execute(this.CommandParameter);
            repeatTimer.Start();
        }

        private void Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsRepeat)
                return;

            if (RepeatMouseUp != null)
                RepeatMouseUp(this, EventArgs.Empty);

            repeatTimer.Stop();
        }
    }
}
