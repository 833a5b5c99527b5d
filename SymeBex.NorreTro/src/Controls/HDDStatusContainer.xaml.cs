/*
 * Keeps an observable collection of HDDStatus controls in step with the system's drives, polling
 * every five seconds. Each tick lists the drives on a worker task and picks valid ones whose names
 * are not shown yet. A continuation on the UI context then adds controls for them, refreshes every
 * control and removes controls whose drive name no longer appears.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

#endregion // Using Directives

namespace SymeBex.NorreTro.Controls
{
	/// <summary>
	///   Interaction logic for HDDStatusContainer.xaml
	/// </summary>
	public partial class HDDStatusContainer : UserControl
	{
		#region Fields

		private readonly List<DriveInfo> currentDrives = new List<DriveInfo>();

		/// <summary>
		/// A DispatcherTimer ticks on the UI thread, so UpdateDrivesAsync captures the UI context
		/// for its continuation.
		/// </summary>
		private readonly System.Windows.Threading.DispatcherTimer driveTimer = new System.Windows.Threading.DispatcherTimer();

		#endregion // Fields

		#region Constructors

		public HDDStatusContainer()
		{
			InitializeComponent();

			driveTimer.Interval = TimeSpan.FromSeconds(5);
			driveTimer.Tick += driveTimer_Tick;
			driveTimer.Start();
		}

		#endregion // Constructors

		#region Properties

		public ObservableCollection<HDDStatus> Drives { get; } = new ObservableCollection<HDDStatus>();

		#endregion // Properties

		#region Methods

		private void driveTimer_Tick(object sender, EventArgs e)
		{
			UpdateDrivesAsync();
		}

		private void UpdateDrivesAsync()
		{
			Task.Factory
				.StartNew(() =>
				{
					DriveInfo[] tempCurrentDrives = DriveInfo.GetDrives();
					List<DriveInfo> tempNewDrives = new List<DriveInfo>();

					foreach (DriveInfo di in tempCurrentDrives)
					{
						try
						{
							// Any exception while checking a drive skips that drive silently.
							if (!SymeBex.Helpers.Drives.IsValidDrive(di)) { continue; }

							if (Drives.FirstOrDefault(d => d.Drive.Name == di.Name) == null)
							{ tempNewDrives.Add(di); }
						}
						catch { }
					}

					return Tuple.Create(tempCurrentDrives, tempNewDrives);
				})
				.ContinueWith((antecedent) =>
				{
					var result = antecedent.Result;

					var currentDrives = result.Item1;
					var newDrives = result.Item2;

					foreach (DriveInfo drive in newDrives)
					{
						// Checked again before adding, so a name already present is not added
						// twice.
						if (Drives.FirstOrDefault(d => d.Drive.Name == drive.Name) == null)
						{ Drives.Add(new HDDStatus(drive)); }
					}

					foreach (HDDStatus drive in Drives)
					{ drive.UpdateAsync(); }

					// Iterates a copy because removing from the collection while enumerating it
					// would throw.
					foreach (HDDStatus drive in Drives.ToList())
					{
						// Compares against every drive GetDrives returned, including ones
						// IsValidDrive rejected, so such a drive keeps its control while it stays
						// listed.
						if (currentDrives.FirstOrDefault(d => d.Name == drive.Drive.Name) == null)
						{ Drives.Remove(drive); }
					}

				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		#endregion // Methods
	}
}
