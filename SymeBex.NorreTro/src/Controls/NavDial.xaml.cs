/*
 * Wraps an element named Nav as a round dial, forwarding its radius and inner radius to it and
 * exposing six command properties. A flag tracks mouse presses: preview mouse-down sets it,
 * preview mouse-up clears it, and leaving the control while it is still set executes Release once.
 * Of the six commands, only Release is executed by this code-behind.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    public partial class NavDial : UserControl
    {
        /// <summary>
        /// True from a preview mouse-down until the matching preview mouse-up or mouse-leave; it
        /// decides whether leaving the control counts as releasing a press.
        /// </summary>
        private bool clicked = false;

        public NavDial()
        {
            InitializeComponent();
        }

        #region commands

        /// <summary>
        /// Each command is registered with no default value and no change callback, so each is null
        /// until bound or set.
        /// </summary>
        public static readonly DependencyProperty DownProperty = DependencyProperty.Register(
            "Down",
            typeof(System.Windows.Input.ICommand),
            typeof(NavDial)
        );

        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register(
            "Left",
            typeof(System.Windows.Input.ICommand),
            typeof(NavDial)
        );

        public static readonly DependencyProperty ReleaseProperty = DependencyProperty.Register(
            "Release",
            typeof(System.Windows.Input.ICommand),
            typeof(NavDial)
        );

        public static readonly DependencyProperty RightProperty = DependencyProperty.Register(
            "Right",
            typeof(System.Windows.Input.ICommand),
            typeof(NavDial)
        );

        public static readonly DependencyProperty SelectProperty = DependencyProperty.Register(
            "Select",
            typeof(System.Windows.Input.ICommand),
            typeof(NavDial)
        );

        public static readonly DependencyProperty UpProperty = DependencyProperty.Register(
            "Up",
            typeof(System.Windows.Input.ICommand),
            typeof(NavDial)
        );

        #endregion commands

        #region properties

        /// <summary>
        /// Pie diameter.
        /// </summary>
        public double Diameter
        {
            // Derived from Radius rather than stored: setting 120 stores a Radius of 60 on Nav,
            // and reading it then returns 120.
            get { return Radius * 2; }
            set { Radius = value / 2; }
        }

        public System.Windows.Input.ICommand Down
        {
            get { return (System.Windows.Input.ICommand)GetValue(DownProperty); }
            set { SetValue(DownProperty, value); }
        }

        /// <summary>
        /// Inner hole diameter.
        /// </summary>
        public double InnerDiameter
        {
            get { return InnerRadius * 2; }
            set { InnerRadius = value / 2; }
        }

        /// <summary>
        /// Inner hole radius.
        /// </summary>
        public double InnerRadius
        {
            // Not backed by a dependency property; the value lives only on Nav, so InnerDiameter
            // and InnerRadius always read the same number and neither can be a binding target.
            get { return Nav.InnerRadius; }
            set { Nav.InnerRadius = value; }
        }

        public System.Windows.Input.ICommand Left
        {
            get { return (System.Windows.Input.ICommand)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        /// <summary>
        /// Pie radius.
        /// </summary>
        public double Radius
        {
            get { return Nav.Radius; }
            set { Nav.Radius = value; }
        }
        public System.Windows.Input.ICommand Release
        {
            get { return (System.Windows.Input.ICommand)GetValue(ReleaseProperty); }
            set { SetValue(ReleaseProperty, value); }
        }

        public System.Windows.Input.ICommand Right
        {
            get { return (System.Windows.Input.ICommand)GetValue(RightProperty); }
            set { SetValue(RightProperty, value); }
        }

        public System.Windows.Input.ICommand Select
        {
            get { return (System.Windows.Input.ICommand)GetValue(SelectProperty); }
            set { SetValue(SelectProperty, value); }
        }

        public System.Windows.Input.ICommand Up
        {
            get { return (System.Windows.Input.ICommand)GetValue(UpProperty); }
            set { SetValue(UpProperty, value); }
        }

        #endregion properties

        #region UI events

        private void Nav_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Example: press inside, then drag out with the button held. The flag is still true,
            // so Release runs; a second leave without a new press finds it false and does nothing.
            if (clicked)
            {
                // A null Release makes the null-conditional call yield null, which the ?? turns
                // into false. Execute runs only when CanExecute returns true.
                if (Release?.CanExecute(null) ?? false)
                    Release?.Execute(null);
            }
            clicked = false;
        }

        /// <summary>
        /// Preview events tunnel, so the flag is set even when a child inside the dial handles the
        /// press itself.
        /// </summary>
        private void Nav_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            clicked = true;
        }

        private void Nav_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            clicked = false;
        }

        #endregion UI events
    }
}
