using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using SymeBex.Communicators;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using SymeBex.Controls.Devices.Helpers;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using TheCodeKing.Net.Messaging;

namespace SymeBex.Controls.Devices.ViewModels
{
    public class MainWindowVM : SoldeNiaBaseVM, INotifier, IDisposable
    {
        Window window;

        /// <summary>
        /// Listens on the channel the program was started with; null when it was started without
        /// one.
        /// </summary>
        IXDListener listener;

        public MainWindowVM(Window window, ICommunicator communicator, IDialogService dialog, ISettingsService settings, IHelpService help)
            : base(dialog, settings, help, true)
        {
            this.window = window;
            window.LocationChanged += Window_LocationChanged;
            window.Closing += (s, e) =>
                {
                    // The window state is saved as an integer. LoadSettings casts the saved
                    // integer back to a WindowState.
                    SimpleIoc.Default.GetInstance<ISettingsService>().Update("WindowState", ((int)window.WindowState).ToString());
                };
            LoadSettings();
            MessageRouter.Instance.Add(this);

            // create keyboard instance
            SoldeNiaKeyboard keyboard = new SoldeNiaKeyboard(window);
            // A key is forwarded only when connected and the current device is not an Aquorea. The
            // key data is used as the command name.
            keyboard.DataSent += (s, e) =>
            {
                // check device type and look for an assocaited command from the keyboard
                if (SoldeNiaCore.Instance.Device.GetType() != typeof(SymeBex.Underwater.Auxiliary.Aquorea) &&
                    SoldeNiaCore.Instance.IsConnected)
                {
                    SoldeNiaCore.Instance.Communicator.SendAsync(SoldeNiaCore.Instance.Device.RetrieveCommand(e.Data, ""));
                }
            };

            // The first command-line argument is the messaging channel that a program starting
            // this one (SoldeNiaApp) passes; messages sent to it reach Listener_MessageReceived on
            // this (the UI) thread.
            var args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                listener = XDListener.CreateListener(XDTransportMode.HighPerformanceUI);
                listener.MessageReceived += Listener_MessageReceived;
                listener.RegisterChannel(args[1]);
            }
        }

        #region Properties

        int top;
        [Saveable]
        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                if (top != value)
                {
                    top = value;
                    RaisePropertyChanged("Top");
                }
            }
        }

        int left;
        [Saveable]
        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                if (left != value)
                {
                    left = value;
                    RaisePropertyChanged("Left");
                }
            }
        }

        #endregion

        /// <summary>
        /// Prevents the main window from being viewed from wrong reference point.
        /// </summary>
        void Window_LocationChanged(object sender, EventArgs e)
        {
            // The window is clamped on every move to the virtual screen (all screens together),
            // less the window's size.
            if (window.Top < SystemParameters.VirtualScreenTop)
            {
                window.Top = SystemParameters.VirtualScreenTop;
            }
            if (window.Left < SystemParameters.VirtualScreenLeft)
            {
                window.Left = SystemParameters.VirtualScreenLeft;
            }
            if (window.Top > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - window.Height)
            {
                window.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - window.Height;
            }
            if (window.Left > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - window.Width)
            {
                window.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - window.Width;
            }
        }

        void Listener_MessageReceived(object sender, XDMessageEventArgs e)
        {
            //datagram
            Console.WriteLine("Message Received: " + e.DataGram.Message);
        }

        /// <summary>
        /// This does not get called because Closing event is cancelled
        /// </summary>
        void ModernWindow_Closing(object sender, CancelEventArgs e)
        {
           
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposal only sets the flag. No handlers or resources are released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
        #endregion

        #region INotifier

        public event EventHandler<NotifyEventArgs> Notify;
        public void OnNotify(NotifyEventArgs e)
        {
            if (Notify != null)
            {
                Notify(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Loads all application settings.
        /// </summary>
        protected void LoadSettings()
        {
            window.WindowState = (WindowState)SimpleIoc.Default.GetInstance<ISettingsService>().Load<int>("WindowState");
        }
    }
}
