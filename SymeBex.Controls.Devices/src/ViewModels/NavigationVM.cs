/*
 * Sends menu navigation commands to a SoldeNiaDevice. Each of the five command properties builds a
 * new RelayCommand on every get. When it runs, it looks up the command of its own name on the
 * device with an empty argument and sends it through the base class's SendCommand. The class holds
 * no other state besides the device passed to the constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;
using SymeBex.Controls.Devices.Helpers;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Settings.Interfaces;
using SymeBex.Underwater;
using System;

namespace SymeBex.Controls.Devices.ViewModels
{
    public class NavigationVM : SoldeNiaBaseVM
    {
        SoldeNiaDevice device;
        /// <summary>
        /// SimpleIoc uses this constructor when it builds the view model.
        /// </summary>
        [PreferredConstructor]
        public NavigationVM(SoldeNiaDevice device, IDialogService dialogService, ISettingsService settings, IHelpService helpService)
            : base(dialogService, settings, helpService, true)
        {
            this.device = device;
        }
        public RelayCommand Up
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // The call uses base.SendCommand explicitly, so the private SendCommand
                        // declared below is not the one that runs here.
                        base.SendCommand(device.RetrieveCommand("Up",""));
                    });
            }
        }

        public RelayCommand Down
        {
            get
            {
                return new RelayCommand(() =>
                {
                    base.SendCommand(device.RetrieveCommand("Down", ""));
                });
            }
        }

        public RelayCommand Left
        {
            get
            {
                return new RelayCommand(() =>
                {
                    base.SendCommand(device.RetrieveCommand("Left", ""));
                });
            }
        }

        public RelayCommand Right
        {
            get
            {
                return new RelayCommand(() =>
                {
                    base.SendCommand(device.RetrieveCommand("Right", ""));
                });
            }
        }

        public RelayCommand Select
        {
            get
            {
                return new RelayCommand(() =>
                {
                    base.SendCommand(device.RetrieveCommand("Select", ""));
                });
            }
        }

        #region Private Methods
        void SendCommand(Tuple<string, int> command)
        {
            SoldeNiaCore.Instance.Communicator.SendAsync(command);
        }
        #endregion
    }
}
