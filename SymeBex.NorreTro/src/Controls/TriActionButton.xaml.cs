/*
 * A button that can run up to three commands: a quick press and release runs its ordinary Command,
 * holding it past HoldDelay runs MouseDownCommand, and letting go after such a hold runs
 * MouseUpCommand. A press starts a 10 ms timer whose ticks raise HoldProgress from 0 toward 100.
 * When the hold completes, Command is moved into tempCommand and cleared. The release handler then
 * runs MouseUpCommand and only afterwards puts Command back.
 */
namespace SymeBex.NorreTro.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;

	public partial class TriActionButton : Button
	{
		/// <summary>
		/// The default is 500 ms. With the 10 ms tick, each tick adds 2 to HoldProgress, so 50
		/// ticks reach 100.
		/// </summary>
		public static readonly DependencyProperty HoldDelayProperty = DependencyProperty.Register(
			"HoldDelay",
			typeof(TimeSpan),
			typeof(TriActionButton),
			new PropertyMetadata(TimeSpan.FromMilliseconds(500.0)));

		/// <summary>
		/// Percentage of HoldDelay held so far, truncated to an int; Reset sets it back to 0.
		/// </summary>
		public static readonly DependencyProperty HoldProgressProperty = DependencyProperty.Register(
			"HoldProgress",
			typeof(int),
			typeof(TriActionButton),
			new PropertyMetadata(0));

		public static readonly DependencyProperty MouseDownCommandProperty = DependencyProperty.Register(
			"MouseDownCommand",
			typeof(ICommand),
			typeof(TriActionButton));

		public static readonly DependencyProperty MouseUpCommandProperty = DependencyProperty.Register(
			"MouseUpCommand",
			typeof(ICommand),
			typeof(TriActionButton));

		private readonly DispatcherTimer progressTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(10.0) };

		private TimeSpan timeHeld = TimeSpan.Zero;

		/// <summary>
		/// Holds the button's Command after a completed hold. A non-null value marks the coming
		/// release as the end of a hold rather than a click.
		/// </summary>
		private ICommand? tempCommand;

		public TriActionButton()
		{
			this.InitializeComponent();
			this.progressTimer.Tick += this.ProgressTimer_Tick;
		}

		public TimeSpan HoldDelay
		{
			get => (TimeSpan)this.GetValue(HoldDelayProperty);
			set => this.SetValue(HoldDelayProperty, value);
		}

		public int HoldProgress
		{
			get => (int)this.GetValue(HoldProgressProperty);
			set => this.SetValue(HoldProgressProperty, value);
		}

		public ICommand MouseDownCommand
		{
			get => (ICommand)this.GetValue(MouseDownCommandProperty);
			set => this.SetValue(MouseDownCommandProperty, value);
		}

		public ICommand MouseUpCommand
		{
			get => (ICommand)this.GetValue(MouseUpCommandProperty);
			set => this.SetValue(MouseUpCommandProperty, value);
		}

		private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A null MouseDownCommand yields null here, not false, so the timer still starts.
			if (this.MouseDownCommand?.CanExecute(null) == false)
			{
				return;
			}

			this.progressTimer.Start();
		}

		private void Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			this.Reset();
			// True only after a completed hold; a release before that leaves Command in place for
			// the normal click.
			if (this.CommandStashed())
			{
				this.ExecuteRelease();
				// Marking the mouse-up handled stops it from routing any further.
				e.Handled = true;
				this.PopStash();
				(sender as Button)?.ReleaseMouseCapture();
			}
		}

		private bool CommandStashed()
		{
			return this.tempCommand != null;
		}

		private void ExecuteHold()
		{
			this.Reset();
			this.StashCommand();
			if (this.MouseDownCommand != null)
			{
				this.MouseDownCommand.Execute(null);
			}
		}

		private void ExecuteRelease()
		{
			this.Reset();
			if (this.MouseUpCommand != null)
			{
				if (!this.CommandStashed())
				{
					this.StashCommand();
				}

				this.MouseUpCommand.Execute(null);
			}
		}

		private void PopStash()
		{
			this.Command = this.tempCommand;
			this.tempCommand = null;
		}

		private void ProgressTimer_Tick(object sender, EventArgs e)
		{
			// Time held is counted as ticks times the interval, not measured from a clock.
			this.timeHeld += this.progressTimer.Interval;
			var percentCompleted = (this.timeHeld.TotalMilliseconds / this.HoldDelay.TotalMilliseconds) * 100.0;
			this.HoldProgress = (int)percentCompleted;

			// Reaching 100 calls ExecuteHold, which stops the timer through Reset, so the hold
			// fires once per press.
			if (this.HoldProgress >= 100.0)
			{
				this.ExecuteHold();
			}
		}

		private void Reset()
		{
			this.progressTimer.Stop();
			this.HoldProgress = 0;
			this.timeHeld = TimeSpan.Zero;
		}

		private void StashCommand()
		{
			// Clearing Command keeps it from running while the hold is in progress, until PopStash
			// restores it on release.
			this.tempCommand = this.Command;
			this.Command = null;
		}
	}
}
