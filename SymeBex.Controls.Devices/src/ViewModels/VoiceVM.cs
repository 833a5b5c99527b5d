using SymeBex.Communicators;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Controls.Devices.Helpers;
using System;
using System.Linq;
using System.Xml.Linq;

namespace SymeBex.Controls.Devices.ViewModels
{
    /// <summary>
    /// Holds the voice setting and the listening state, and sends the command names it hears.
    /// </summary>
    public class VoiceVM : SoldeNiaBaseVM, IDisposable
    {
        public const string VoiceEnabledPropertyName = "VoiceEnabled";
        public const string IsListeningPropertyName = "IsListening";

        private bool voiceEnabled = false;
        private bool isListening = false;

        private bool disposed = false;

        /// <summary>
        /// Exists while VoiceEnabled is on.
        /// </summary>
        private SoldeNiaVoice voice;

        /// <summary>
        /// Raised whenever IsListening is set.
        /// </summary>
        public event EventHandler<BoolChangedEventArgs> StateChanged;

        public VoiceVM(ISerialCommunicator soldeNiaSerial, IDialogService dialog, ISettingsService settings, IHelpService help)
            : base(dialog, settings, help, true)
        {
        }

        private void voice_IsListeningChanged(object sender, BoolChangedEventArgs e)
        {
            Console.WriteLine("IsLisEv: " + e.Value);
            IsListening = e.Value;
        }

        /// <summary>
        /// A heard command name is looked up on the device and sent on the link in use, as a key
        /// press is.
        /// </summary>
        private void voice_DataReceived(object sender, DataReceivedEventArgs e)
        {
            SendCommand(SoldeNiaCore.Instance.Device.RetrieveCommand(e.Data, ""));
        }

        [Saveable()]
        public bool VoiceEnabled
        {
            get { return this.voiceEnabled; }
            set
            {
                // While voice is on, a SoldeNiaVoice listens for its wake word (its Address,
                // "Camera") and then for the command names of Shortcuts.xml, and reports
                // IsListening; switching voice off disposes it. System.Speech works on Windows only.
                if (Set(VoiceEnabledPropertyName, ref voiceEnabled, value, false))
                {
                    if (voiceEnabled)
                    {
                        voice = new SoldeNiaVoice(new[] { "Camera" });
                        voice.IsListeningChanged += voice_IsListeningChanged;
                        voice.LoadGrammarAsync(XDocument.Load("Shortcuts.xml").Root.Elements().Select(e => e.Value).ToList());
                        voice.DataReceived += voice_DataReceived;
                    }
                    else if (voice != null)
                    {
                        voice.IsListeningChanged -= voice_IsListeningChanged;
                        voice.DataReceived -= voice_DataReceived;
                        voice.Dispose();
                        voice = null;
                        IsListening = false;
                    }
                }
            }
        }

        /// <summary>
        /// StateChanged fires on every set, even when the value did not change.
        /// </summary>
        public bool IsListening
        {
            get { return isListening; }
            set
            {
                // Set's result is ignored on purpose, so listeners are told about every set.
                Set(IsListeningPropertyName, ref isListening, value, false);
                if (StateChanged != null)
                    StateChanged(this, new BoolChangedEventArgs(value));
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (voice != null)
                {
                    voice.Dispose();
                }
                disposed = true;
            }
        }
    }
}
