/*
 * Shows one drive's total size, free space and status as a WPF control, and exchanges text
 * messages with the messaging layer. The constructor registers the control with MessageRouter and
 * MessageIOC before InitializeComponent runs. UpdateAsync reads the sizes on a worker task, then
 * builds the DriveInfo text and sets PercentageRemaining on the caller's synchronization context.
 * A changed percentage raises PropertyChanged and a Colour notification. An incoming notification
 * naming this drive, with a parsable second '|' field, updates Status on the dispatcher thread.
 */
#region Using Directives

using SymeBex.Helpers;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for HDDStatus.xaml
	/// </summary>
	public partial class HDDStatus : UserControl, INotifier, INotifiable, INotifyPropertyChanged
	{

		#region Fields

		/// <summary>
		/// Starts at OK and changes only when a notification carries a different parsable status.
		/// </summary>
		public static readonly DependencyProperty StatusProperty = DependencyProperty.Register("Status", typeof(HDDStatuses), typeof(HDDStatus), new PropertyMetadata(HDDStatuses.OK));

		/// <summary>
		/// The DriveInfo setter compares against ToString(), then clears and appends, so the
		/// builder holds only the latest text.
		/// </summary>
		private readonly StringBuilder driveInfoBuilder = new StringBuilder();
		private DriveInfo drive;
		private int percentageRemaining = 0;

		#endregion // Fields

		#region Constructors

		public HDDStatus(DriveInfo drive)
		{
			Drive = drive;

			MessageRouter.Instance.Add(this);
			// Registered under the combined flags Request | HardDrive.
			MessageIOC.Instance.Add(MessageTypes.Request | MessageTypes.HardDrive, this);

			InitializeComponent();
		}

		#endregion // Constructors

		#region Events

		public event EventHandler<NotifyEventArgs> Notify;

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion // Events

		#region Properties

		public DriveInfo Drive
		{
			get => drive;
			private set
			{
				if (drive != value)
				{
					drive = value;
					OnPropertyChanged(nameof(Drive));
				}
			}
		}

		public string DriveInfo
		{
			get => driveInfoBuilder.ToString();
			private set
			{
				if (driveInfoBuilder.ToString() != value)
				{
					driveInfoBuilder.Clear();
					driveInfoBuilder.Append(value);
					OnPropertyChanged(nameof(DriveInfo));
				}
			}
		}

		public int PercentageRemaining
		{
			get => percentageRemaining;
			set
			{
				if (percentageRemaining != value)
				{
					percentageRemaining = value;
					OnPropertyChanged(nameof(PercentageRemaining));
					// Sent only when the value changes; for drive "C:\" at 42 the message is
					// "C:\,42".
					OnNotify(new NotifyEventArgs($"{drive.Name},{percentageRemaining}", MessageTypes.Colour));
				}
			}
		}

		public HDDStatuses Status
		{
			get => (HDDStatuses)GetValue(StatusProperty);
			set => SetValue(StatusProperty, value);
		}

		#endregion // Properties

		#region Methods

		#region Interface Implementations

		void INotifiable.ReceiveNotification(object sender, NotifyEventArgs e)
		{
			// A plain substring match: "C:\|OK" splits into ["C:\", "OK"] and sets OK. Messages
			// without a '|' or with an unparsable second field are ignored.
			if (e.Message.Contains(Drive.Name))
			{
				string[] splitString = e.Message.Split('|');
				if (splitString.Length > 1)
				{
					if (Enum.TryParse(splitString[1], out HDDStatuses tempStatus)) { UpdateStatus(tempStatus); }
				}

			}
		}

		#endregion // Interface Implementations

		public void UpdateAsync()
		{
			// Returns without changing anything when the drive root is not reachable.
			if (!Directory.Exists(drive.Name)) { return; }

			Task.Factory
				.StartNew(() =>
				{
					// Long integer division truncates to whole GB, so 500,107,862,016 bytes gives
					// 465.
					return new List<double>()
					{
						drive.TotalSize / 1024 / 1024 / 1024,
						drive.TotalFreeSpace / 1024 / 1024 / 1024,
						Drives.DrivePercentRemaining(drive)
					};
				})
				.ContinueWith((antecedant) =>
				{
					List<double> tempList = antecedant.Result;
					// The continuation runs on the context captured when UpdateAsync was called,
					// so the property setters and their notifications happen there.
					DriveInfo = "Name: " + drive.Name + " " + drive.VolumeLabel + "\n" +
						"Total Space: " + tempList[0] + "GB" + "\n" +
						"Free Space: " + tempList[1] + "GB" + "\n" +
						"Status: " + Status;

					// The third value is treated as a fraction: 0.4237 becomes 42 after
					// truncation.
					PercentageRemaining = (int)(tempList[2] * 100);

				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void OnNotify(NotifyEventArgs e) => Notify?.Invoke(this, e);

		private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		private void UpdateStatus(HDDStatuses tempStatus)
		{
			// Check if on the same thread where this control was created
			if (Dispatcher.CheckAccess())
			{
				// Assigning only on a change avoids rewriting the dependency property with the
				// same value.
				if (Status != tempStatus)
				{
					Status = tempStatus;
				}
			}
			else
			{
				// Invoke blocks the caller until the recursive call runs on the UI thread, where
				// CheckAccess then succeeds.
				Dispatcher.Invoke(() => { UpdateStatus(tempStatus); });
			}
		}

		#endregion // Methods
	}
}
