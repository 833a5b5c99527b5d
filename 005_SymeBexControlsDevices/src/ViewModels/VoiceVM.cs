using SymeBex.Communicators;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using System;

namespace SymeBex.Controls.Devices.ViewModels
{
    /// <summary>
    /// Holds the voice setting and the listening state.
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

        [Saveable()]
        public bool VoiceEnabled
        {
            get { return this.voiceEnabled; }
            set
            {
                // While voice is on, a SoldeNiaVoice listens for its wake word (its Address,
                // "Camera", which is its grammar here) and reports IsListening; switching voice off
                // disposes it. System.Speech works on Windows only.
                if (Set(VoiceEnabledPropertyName, ref voiceEnabled, value, false))
                {
                    if (voiceEnabled)
                    {
                        voice = new SoldeNiaVoice(new[] { "Camera" });
                        voice.IsListeningChanged += voice_IsListeningChanged;
                    }
                    else if (voice != null)
                    {
                        voice.IsListeningChanged -= voice_IsListeningChanged;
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
