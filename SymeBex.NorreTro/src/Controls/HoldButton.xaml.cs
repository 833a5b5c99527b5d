#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for HoldButton.xaml
	/// </summary>
	public partial class HoldButton : Button
	{
		#region Fields

		public static readonly DependencyProperty HoldCommandProperty = DependencyProperty.Register(nameof(HoldCommand), typeof(ICommand), typeof(HoldButton), new PropertyMetadata(null));

		/// <summary>
		/// With the 10 ms tick, the default 500 ms delay needs 50 ticks to reach 100 percent.
		/// </summary>
		public static readonly DependencyProperty HoldDelayProperty = DependencyProperty.Register(nameof(HoldDelay), typeof(TimeSpan), typeof(HoldButton), new PropertyMetadata(TimeSpan.FromMilliseconds(500)));

		public static readonly DependencyProperty HoldProgressProperty = DependencyProperty.Register(nameof(HoldProgress), typeof(int), typeof(HoldButton), new PropertyMetadata(0));

		private readonly DispatcherTimer progressTimer = new DispatcherTimer
		{
			Interval = TimeSpan.FromMilliseconds(10)
		};

		private TimeSpan timeHeld = TimeSpan.Zero;

		private ICommand tempCommand;

		#endregion // Fields

		#region Constructors

		public HoldButton()
		{
			InitializeComponent();

			progressTimer.Tick += ProgressTimer_Tick;
		}

		#endregion // Constructors

		#region Properties

		public ICommand HoldCommand
		{
			get => (ICommand)GetValue(HoldCommandProperty);
			set => SetValue(HoldCommandProperty, value);
		}

		public TimeSpan HoldDelay
		{
			get => (TimeSpan)GetValue(HoldDelayProperty);
			set => SetValue(HoldDelayProperty, value);
		}

		public int HoldProgress
		{
			get => (int)GetValue(HoldProgressProperty);
			set => SetValue(HoldProgressProperty, value);
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Progress starts only when a hold command exists and can execute; otherwise the press
		/// acts as a normal button.
		/// </summary>
		private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (HoldCommand == null || !HoldCommand.CanExecute(null))
			{ return; }

			progressTimer.Start();
		}

		private void Button_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Always reset on mouse up
			Reset();

			// this works when you hold down and let go after the timer has started
			// this doesn't work when you type in input controls
				// 3 Issues
				// 1. Only way I've managed to make the button not trigger the mouse down occurring on the button
				// 2. Resets the command after the mouse up event has returned, doing this any other way
				//      immediately kills the timer before the hold delay occurs
				// 3. It's literally backwards, command is only set to null when someone mouse's down so
				//      restore it when they mouse up

				if(tempCommand != null)
				{
					// Marking the event handled stops the normal click from also running the
					// restored Command after a hold completed.
					e.Handled = true;
					SetCurrentValue(CommandProperty, tempCommand);
					tempCommand = null;
					(sender as Button).ReleaseMouseCapture();
				}
		}

		/// <summary>
		/// Reset stops the timer first, so the hold command runs once per press.
		/// </summary>
		private void ExecuteHold()
		{
			Reset();

			// The normal Command is removed until mouse up, so releasing after a hold does not
			// also fire it. SetCurrentValue leaves a binding on Command in place.
			tempCommand = Command;
			SetCurrentValue(CommandProperty, null);

			HoldCommand?.Execute(null);
		}

		private void ProgressTimer_Tick(object sender, EventArgs e)
		{
			// Time is counted per tick, not by clock, so delayed ticks make the hold take longer
			// than HoldDelay.
			timeHeld += progressTimer.Interval;

			// For example, 250 ms held with a 500 ms delay gives 50. A zero HoldDelay yields
			// infinity or NaN before the cast.
			var progress = timeHeld.TotalMilliseconds / HoldDelay.TotalMilliseconds * 100;
			HoldProgress = (int)progress;

			if (HoldProgress >= 100) { ExecuteHold(); }
		}

		/// <summary>
		///   Reset <see cref="HoldButton" /> progress
		/// </summary>
		private void Reset()
		{
			progressTimer.Stop();
			HoldProgress = 0;
			timeHeld = TimeSpan.Zero;
		}

		#endregion // Methods
	}
}
