/*
 * Holds the status bar state for the active communicator: sent and received text, send progress,
 * connection text, temperature and camera state. The constructor registers with the message
 * router, subscribes to the given communicator's events and listens for the core swapping
 * communicators. On a swap it drops the old subscriptions, adopts the new communicator, starts or
 * stops both polling timers and resubscribes. The temperature timer sends a temperature command
 * and shows the converted reply. The state timer and every received message pass through
 * ParseState, which sets Status and CameraState and raises Notify.
 */
using GalaSoft.MvvmLight;
using System.Text.RegularExpressions;
using System.ComponentModel;
using SymeBex.Communicators.Interfaces;
using System;
using System.Linq;
using SymeBex.Communicators.EventArgsLib;
using GalaSoft.MvvmLight.Threading;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using System.Windows.Media;
using System.Windows;
using SymeBex.Controls.Devices.Helpers;
using System.Text;
using SymeBex.NorreTro.Resources.Enums;
using System.Timers;
using System.Threading.Tasks;

namespace SymeBex.Controls.Devices.Views
{
    /// <summary>
    /// Underwater's model for the 
    /// <see cref="UnderwaterStatusBar">Underwater's Status Bar</see> view.
    /// <seealso cref="ViewModelBase"/>
    /// </summary>
    public class UnderwaterStatusBarVM : ViewModelBase, INotifier
    {
        /// <summary>
        /// Raised by OnNotify each time ParseState finds a status, carrying the converted camera
        /// state with MessageTypes.CameraState.
        /// </summary>
        public event EventHandler<NotifyEventArgs> Notify;

        public const string ConnectionStatusPropertyName = "ConnectionStatus";
        public const string SerialRxPropertyName = "SerialRx";
        public const string SerialTxPropertyName = "SerialTx";
        public const string ProgressPropertyName = "Progress";
        public const string StatusPropertyName = "Status";
        public const string TemperaturePropertyName = "Temperature";
        public const string TemperatureTextColorPropertyName = "TemperatureTextColor";
        public const string CameraStatusPropertyName = "CameraStatus";
        private bool isSending;
        private int progress = 0;
        private CameraStates? cameraState = null;
        string connectionStatus = "";
        string serialRx = "";
        string serialTx = "";
        string status = "";
        string temperature = "";
        string cameraStatus = "";
        private Timer tempTimer;
        private Timer stateTimer;
        /// <summary>
        /// Creates an instance of the UnderwaterStatusBar's view model.
        /// Sets the model's properties to default values.
        /// </summary>
        public UnderwaterStatusBarVM(ICommunicator communicator)
        {
            // Registers this view model with the shared message router before any communicator
            // events are wired.
            MessageRouter.Instance.Add(this);
            this.communicator = communicator;
            // The core's communicator can be replaced at run time, so subscriptions are moved to
            // the new one in Instance_CommunicatorChanged.
            SoldeNiaCore.Instance.CommunicatorChanged += Instance_CommunicatorChanged;
            Subscribe();
            EnableTemp = true;
            // The timers are only created here and stay stopped until a communicator change or
            // connection event enables them; their Elapsed handlers run on thread-pool threads.
            tempTimer = new Timer(30000);
            tempTimer.Elapsed += tempTimer_Elapsed;
            // The state is asked for every 5 s (GetState waits up to 1.5 s), enabled with the
            // temperature timer.
            stateTimer = new Timer(5000);
            stateTimer.Elapsed += stateTimer_Elapsed;
        }


        public CameraStates? CameraState
        {
            get
            {
                return cameraState;
            }

            set
            {
                // Off the UI thread the assignment is only queued, so reading CameraState right
                // after setting it can still return the old value.
                DispatcherHelper.CheckBeginInvokeOnUI(
                () =>
                {
                    Set("CameraState", ref cameraState, value);
                });
            }
        }

        /// <summary>
        /// Status of communication.
        /// </summary>
        public string ConnectionStatus { get { return connectionStatus; } set { Set(ConnectionStatusPropertyName, ref connectionStatus, value.TrimEnd('\n', '\r')); } }



        /// <summary>
        /// ROV Camera status.
        /// </summary>
        public string CameraStatus
        {
            get
            {
                return cameraStatus;
            }
            set
            {
                Set(CameraStatusPropertyName, ref cameraStatus, value);
            }
        }

        /// <summary>
        /// Status of massages been received.
        /// </summary>
        public string SerialRx
        {
            get { return serialRx; }
            set
            {
                // Null or blank data is ignored, so the last non-empty reply stays on display.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Runs of control characters are removed, so "OK\r\n" is shown as "OK".
                    Set(SerialRxPropertyName, ref serialRx, Regex.Replace(value, "[\\u0000-\\u001E]+", ""));
                }
            }
        }

        /// <summary>
        /// Status of massages been transmitted.
        /// </summary>
        public string SerialTx { get { return serialTx; } set { Set(SerialTxPropertyName, ref serialTx, Regex.Replace(value, "[\\u0000-\\u001E]+", "")); } }

        /// <summary>
        /// Progress.
        /// </summary>
        public int Progress { get { return progress; } set { Set(ProgressPropertyName, ref progress, value); } }

        /// <summary>
        /// Status.
        /// </summary>
        public string Status { get { return status; } set { Set(StatusPropertyName, ref status, value); } }

        /// <summary>
        /// Temperature.
        /// </summary>
        public string Temperature
        {
            get
            {
                return temperature;
            }

            set
            {
                Regex rgx = new Regex("[\\u0000-\\u001E]+");
                // The cleaned value always gets a degree suffix, so "21.5" is stored as "21.5°C".
                string newTemp = rgx.Replace(value, "") + "°C";
                // PropertyChanged is raised only when the suffixed text differs, so repeated equal
                // readings cause no UI update.
                if (temperature != newTemp)
                {
                    temperature = newTemp;
                    RaisePropertyChanged(TemperaturePropertyName);
                }
            }
        }

        private Brush temperatureTextColor = Brushes.White;
        public Brush TemperatureTextColor { get { return temperatureTextColor; } set { Set(TemperatureTextColorPropertyName, ref temperatureTextColor, value); } }

        private ICommunicator communicator;
        public bool EnableTemp { get; set; }
        /// <summary>
        /// A communicator that is IConnectable gets only ConnectionChanged, even if it is also
        /// IUDPCommunicator. Unsubscribe mirrors these branches and must run against the same
        /// instance before the field is replaced.
        /// </summary>
        private void Subscribe()
        {
            communicator.AddressChanged += Communicator_AddressChanged;
            communicator.Notify += Communicator_Notify;
            communicator.DataSent += Communicator_DataTransmitted;
            communicator.DataReceived += Communicator_DataReceived;
            communicator.SendingProgressChanged += Communicator_ProgressChanged;
            communicator.IsSendingChanged += Communicator_IsSendingChanged;
            if (communicator is IConnectable)
            {
                (communicator as IConnectable).ConnectionChanged += Communicator_ConnectionChanged;
            }
            else if (communicator is IUDPCommunicator)
            {
                (communicator as IUDPCommunicator).PortChanged += udp_PortChanged;
            }
        }
        private void Unsubscribe()
        {
            communicator.AddressChanged -= Communicator_AddressChanged;
            communicator.Notify -= Communicator_Notify;
            communicator.DataSent -= Communicator_DataTransmitted;
            communicator.DataReceived -= Communicator_DataReceived;
            communicator.SendingProgressChanged -= Communicator_ProgressChanged;
            communicator.IsSendingChanged -= Communicator_IsSendingChanged;
            if (communicator is IConnectable)
            {
                (communicator as IConnectable).ConnectionChanged -= Communicator_ConnectionChanged;
            }
            else if (communicator is IUDPCommunicator)
            {
                (communicator as IUDPCommunicator).PortChanged -= udp_PortChanged;
            }
        }

        /// <summary>
        /// A port change can alter the communicator's status text, so it is read again.
        /// </summary>
        private void udp_PortChanged(object sender, IntChangedEventArgs e)
        {
            ConnectionStatus = communicator.Status;
        }
        private void Communicator_AddressChanged(object sender, StringChangedEventArgs e)
        {
            ConnectionStatus = communicator.Status;
        }

        /// <summary>
        /// The old communicator is unsubscribed before the field is overwritten; otherwise its
        /// handlers would stay attached and keep updating this view model.
        /// </summary>
        private void Instance_CommunicatorChanged(object sender, CommunicatorChangedEventArgs e)
        {
            Unsubscribe();
            communicator = e.Communicator;
            if (communicator is IConnectable)
            {
                // One chained assignment makes both timers follow the new communicator's current
                // connection state.
                tempTimer.Enabled = stateTimer.Enabled = (communicator as IConnectable).IsConnected;
                if ((communicator as IConnectable).IsConnected)
                {
                    GetState();
                }
            }
            else
            {
                // A communicator without a connection concept is treated as always available, so
                // polling starts at once and temperature and state are fetched without waiting for
                // the first tick.
                tempTimer.Start();
                stateTimer.Start();
                tempTimer_Elapsed(this, null);
                GetState();
            }
            ConnectionStatus = communicator.Status;
            Subscribe();
        }

        private void Communicator_IsSendingChanged(object sender, SendingEventArgs e)
        {
            IsSending = e.IsSending;
        }

        private void Communicator_Notify(object sender, NotifyEventArgs e)
        {
            switch (e.MessageType)
            {
                default:
                    break;
            }
        }

        private void Communicator_ConnectionChanged(object sender, BoolChangedEventArgs e)
        {
            ConnectionStatus = communicator.Status;
            stateTimer.Enabled = e.Value;
            // Both timers follow the connection, and a connection enables the temperature again
            // even where a missing device had cleared EnableTemp.
            tempTimer.Enabled = e.Value;
            if (e.Value)
            {
                // On connect, state and temperature are requested immediately instead of after the
                // first 5 s and 30 s ticks.
                EnableTemp = true;
                GetState();
                tempTimer_Elapsed(this, null);
            }

        }

        private void Communicator_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // SerialRx is queued to the UI thread, while ParseState below runs on the event's own
            // thread.
            DispatcherHelper.CheckBeginInvokeOnUI(
            () =>
            {
                SerialRx = e.Data;
            });
            ParseState(e.Data);
            // Any reply containing "warning", in any letter case, opens a modal OK dialog showing
            // the raw reply. Each such reply opens another dialog.
            if (e.Data.ToLower().Contains("warning"))
            {
                DispatcherHelper.CheckBeginInvokeOnUI(
                () =>
                {
                    // The dialog service is resolved from the MvvmLight SimpleIoc container each
                    // time a warning arrives.
                    var dialog = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IDialogService>();
                    dialog.Show(e.Data, "SoldeNia", MessageBoxButton.OK);
                });
            }
        }
        private void Communicator_DataTransmitted(object sender, DataSentEventArgs e)
        {
            // Unlike SerialRx, this setter runs on whatever thread raised DataSent.
            SerialTx = e.Data;
        }

        private void Communicator_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Progress = e.ProgressPercentage;
        }
        private void tempTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With no device, temperature is turned off and nothing is sent. The timer keeps
            // running, so every tick checks again.
            if (SoldeNiaCore.Instance.Device == null)
            {
                EnableTemp = false;
                return;
            }
            // Only the first command returned for the temperature name is used; its two parts are
            // passed to SendSync as they are.
            var Results = SoldeNiaCore.Instance.Device.RetrieveCommand(TemperaturePropertyName, "").ToList();
            // The continuation reads t.Result on a thread-pool thread. Only a reply that
            // ConvertTemperature accepts updates the display, so a failed conversion leaves the
            // last temperature shown.
            SoldeNiaCore.Instance.Communicator.SendSync(Results[0].Item1, Results[0].Item2).ContinueWith(t =>
            {
                decimal temp = 0;
                if (SoldeNiaCore.Instance.Device.ConvertTemperature(t.Result, out temp))
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(
                   () =>
                   {
                       Temperature = temp.ToString();
                   });
                }
            });
        }

        private void stateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // State is polled only while the core reports a connection; the temperature timer does
            // not check this.
            if (SoldeNiaCore.Instance.IsConnected)
            {
                GetState();
            }
        }

        private void GetState()
        {
            // Like the temperature, the state is not asked for with no device.
            if (SoldeNiaCore.Instance.Device == null)
            {
                return;
            }
            // Only Item1 of the first GetState command is sent; its Item2 is not used here, unlike
            // the temperature path.
            var commands = SoldeNiaCore.Instance.Device.RetrieveCommand("GetState", "").ToList();

            var task = SoldeNiaCore.Instance.Communicator.SendSync(commands[0].Item1, 1500);


            // Runs on the default scheduler, as GetState is also called from the state timer's
            // thread; ParseState's setters go to the UI thread themselves.
            task.ContinueWith(t =>
            {
                ParseState(t.Result);

            });
        }

        /// <summary>
        /// Is the app sending data? (Progressbar indicator)
        /// </summary>
        public bool IsSending { get { return isSending; } set { Set(() => IsSending, ref isSending, value); } }

        private void ParseState(string state)
        {
            // Null, empty or whitespace replies leave Status and CameraState unchanged.
            if (string.IsNullOrWhiteSpace(state)) return;
            // The match is case-sensitive and takes the first "Status:" token up to whitespace.
            // For "OK Status:rec 21" it matches "Status:rec"; upper-casing gives "STATUS:REC", and
            // removing the prefix leaves "REC".
            var statusMatch = Regex.Match(state, @"Status:[^\s]+");
            if (statusMatch.Success)
            {
                Status = statusMatch.Value.ToUpper().Replace("STATUS:", "");
                // The CameraState setter queues its update to the UI thread, but Notify is raised
                // at once on this thread. Subscribers can therefore see the notification before
                // CameraState has changed.
                CameraState = StateConverter.Convert(Status);
                OnNotify(new NotifyEventArgs(StateConverter.Convert(Status), MessageTypes.CameraState));
            }

        }

        private void OnNotify(NotifyEventArgs e)
        {
            // Subscribers run synchronously on the thread that parsed the state, which may be a
            // timer, communicator or continuation thread.
            if (Notify != null)
                Notify(this, e);
        }

    }
}
