/*
 * Sends the camera LED and lamp settings of a SoldeNiaDevice as device commands. Each Saveable
 * property setter stores the new value and, only when it changed, looks up the command of that
 * name on the device and sends it through SendCommand. Brightness values go through PercentToStep
 * and times through MSToStep, and both are padded to three digits. Pre-illumination is different:
 * a mode from PreIllumCmd and the PreIllumAmount value are joined into one command string.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using SymeBex.Controls.Devices.Helpers;
using SymeBex.Messaging.Interfaces;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Underwater;
using System;
using System.Linq;

namespace SymeBex.Controls.Devices.ViewModels
{
    /// <summary>
    /// For use with misc. devices
    /// </summary>
    public class CameraLEDVM : SoldeNiaBaseVM
    {
        /// <summary>
        /// The <see cref="OnTime" /> property's name.
        /// </summary>
        public const string OnTimePropertyName = "OnTime";

        /// <summary>
        /// The <see cref="Delay" /> property's name.
        /// </summary>
        public const string DelayPropertyName = "Delay";

        /// <summary>
        /// The <see cref="LEDBrightness" /> property's name.
        /// </summary>
        public const string LEDBrightnessPropertyName = "LEDBrightness";

        /// <summary>
        /// The <see cref="LampBrightness" /> property's name.
        /// </summary>
        public const string LampBrightnessPropertyName = "LampBrightness";

        /// <summary>
        /// The <see cref="PreIllumAmount" /> property's name.
        /// </summary>
        public const string PreIllumPropertyName = "PreIllumAmount";

        /// <summary>
        /// Default values, with delay and on-time as milliseconds and brightness as percent;
        /// LoadDefaults restores only the first four, leaving preIllumAmount as it is.
        /// </summary>
        int delay = 120;
        int onTime = 120;
        int ledBrightness = 100;
        int lampBrightness = 100;
        int preIllumAmount = 25;
        /// <summary>
        /// Pre-illumination mode, set only by PreIllumCmd's parameter; it stays 0 until that
        /// command runs.
        /// </summary>
        int preIllum;
        SoldeNiaDevice device;

        /// <summary>
        /// SimpleIoc uses this constructor when it builds the view model.
        /// </summary>
        [PreferredConstructor]
        public CameraLEDVM(SoldeNiaDevice device, IDialogService dialog, ISettingsService settings, IHelpService helpService)
            : base(dialog, settings, helpService, false)
        {
            this.device = device;
            // Loaded once the device is stored: the Saveable setters look commands up on it.
            LoadSettings();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the LEDBrightness property.
        /// </summary>
        [Saveable]
        public int LEDBrightness
        {
            get
            {
                return ledBrightness;
            }

            set
            {
                if (Set(LEDBrightnessPropertyName, ref ledBrightness, value))
                {
                    // The format "000" pads the step to three digits, so a step of 7 is sent as
                    // "007".
                    SendCommand(device.RetrieveCommand(LEDBrightnessPropertyName, Underwater.Helpers.PercentToStep(ledBrightness).ToString("000")));
                }
            }
        }

        /// <summary>
        /// Gets or sets the LampBrightness property.
        /// </summary>
        [Saveable]
        public int LampBrightness
        {
            get
            {
                return lampBrightness;
            }

            set
            {
                if (Set(LampBrightnessPropertyName, ref lampBrightness, value))
                {
                    SendCommand(device.RetrieveCommand(LampBrightnessPropertyName, Underwater.Helpers.PercentToStep(lampBrightness).ToString("000")));
                }
            }
        }

        /// <summary>
        /// Gets or sets the OnTime property.
        /// </summary>
        [Saveable]
        public int OnTime
        {
            get
            {
                return onTime;
            }

            set
            {
                if (Set(OnTimePropertyName, ref onTime, value))
                {
                    // The device command key is "LEDOnTime", not the property name, so renaming
                    // the property does not change what is sent.
                    SendCommand(device.RetrieveCommand("LEDOnTime", Underwater.Helpers.MSToStep(onTime).ToString("000")));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Delay property.
        /// </summary>
        [Saveable]
        public int Delay
        {
            get
            {
                return delay;
            }

            set
            {
                if (Set(DelayPropertyName, ref delay, value))
                {
                    // Looked up as "LEDDelay" rather than the property name, and converted from
                    // milliseconds with MSToStep like OnTime.
                    SendCommand(device.RetrieveCommand("LEDDelay", Underwater.Helpers.MSToStep(delay).ToString("000")));
                }
            }
        }

        /// <summary>
        /// Gets or sets the PreIllumAmount property.
        ///     Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        [Saveable]
        public int PreIllumAmount
        {
            get
            {
                return preIllumAmount;
            }

            set
            {
                Set(PreIllumPropertyName, ref preIllumAmount, value);
                // Runs even when Set returns false, so setting the same amount again still resends
                // the combined pre-illumination command.
                PreIllum();
            }
        }

        RelayCommand<string> preIllumCmd;
        public RelayCommand<string> PreIllumCmd
        {
            get
            {
                return preIllumCmd ?? (preIllumCmd = new RelayCommand<string>(v =>
                    {
                        // The command parameter is parsed with Convert.ToInt16: a null string
                        // gives 0, and a non-numeric string throws FormatException before anything
                        // is sent.
                        preIllum = Convert.ToInt16(v);
                        PreIllum();
                    }));
            }
        }

        public RelayCommand ApplyCmd
        {
            get
            {
                return new RelayCommand(() =>
                {

                });
            }
        }

        public RelayCommand LoadDefaultsCmd
        {
            get
            {
                return new RelayCommand(() =>
                {
                    LoadDefaults();
                });
            }
        }

        /// <summary>
        /// Each getter builds a new RelayCommand, and each of these commands sends its device
        /// command with an empty argument.
        /// </summary>
        public RelayCommand LEDOn
        {
            get
            {
                return new RelayCommand(() =>
                {
                    SendCommand(device.RetrieveCommand("LEDOn", ""));
                });
            }
        }

        public RelayCommand LEDOff
        {
            get
            {
                return new RelayCommand(() =>
                {
                    SendCommand(device.RetrieveCommand("LEDOff", ""));
                });
            }
        }

        public RelayCommand LEDAuto
        {
            get
            {
                return new RelayCommand(() =>
                {
                    SendCommand(device.RetrieveCommand("LEDAuto", ""));
                });
            }
        }

        public RelayCommand LEDLamp
        {
            get
            {
                return new RelayCommand(() =>
                {
                    SendCommand(device.RetrieveCommand("LEDLamp", ""));
                });
            }
        }

        public RelayCommand LEDFlash
        {
            get
            {
                return new RelayCommand(() =>
                {
                    SendCommand(device.RetrieveCommand("LEDFlash", ""));
                });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     PreIllum converts PreIllum and PreIllumAmount to one command and then
        ///     sends it out to the publisher.
        /// </summary>
        private void PreIllum()
        {
            // combine the base command with what is being multiplied
            var modeCmd = device.RetrieveCommand("PreIllum", preIllum.ToString()).ToList();
            // Looked up under "PreIllumAmount", the property name, with the amount as plain digits
            // and no padding.
            var amountCmd = device.RetrieveCommand(PreIllumPropertyName, preIllumAmount.ToString()).ToList();

            // Joins the text of the first mode command with the text of the first amount command
            // and keeps the mode command's number. Indexing [0] throws ArgumentOutOfRangeException
            // if either lookup returns no commands.
            string combinedCmd = modeCmd[0].Item1 + amountCmd[0].Item1;
            SendCommand(new Tuple<string, int>(combinedCmd, modeCmd[0].Item2));
        }

        void LoadDefaults()
        {
            // Chained assignments run right to left, so LampBrightness is set before LEDBrightness
            // and Delay before OnTime. Each setter sends only if its value differs from the
            // current one.
            LEDBrightness = LampBrightness = 100;
            OnTime = Delay = 120;
        }

        #endregion
    }
}
