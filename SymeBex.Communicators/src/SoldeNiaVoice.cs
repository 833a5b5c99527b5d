namespace SymeBex.Communicators
{
    using SymeBex.Communicators.EventArgsLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Speech.Recognition;
    using System.Timers;

    /// <summary>
    /// controlls the voice recognition and notifys the repective observers when a proper command is heard
    /// </summary>
    public class SoldeNiaVoice : IDisposable
    {
        /// <summary>
        /// Results below 0.8 confidence return early, so they do not activate listening; they only
        /// restart the silence timer.
        /// </summary>
        private const double minReqConfidence = .8;

        private SpeechRecognitionEngine listener;
        private Timer silenceTimeout;
        private string address = "Camera";
        private int timeoutInterval = 10000;
        private bool isEnabled = false;
        private bool isListening = false;
        private bool disposed = false;

        /// <summary>
        /// Recognition starts at once on the default microphone. A null grammar sequence throws at
        /// ToArray.
        /// </summary>
        public SoldeNiaVoice(IEnumerable<string> grammer)
        {
            //Create voice engine with en_US culture
            this.listener = new SpeechRecognitionEngine(new CultureInfo("en-US"));
            //Set imput to main mic
            this.listener.SetInputToDefaultAudioDevice();

            //Set Voice events
            this.listener.SpeechRecognized += listener_SpeechRecognized;
            this.listener.SpeechDetected += listener_SpeechDetected;
            this.listener.SpeechRecognitionRejected += listener_SpeechRecognitionRejected;

            //Load command grammer into Listener
            this.listener.LoadGrammarAsync(new Grammar(new GrammarBuilder(new Choices(grammer.ToArray()))));

            //Listen for command grammer
            this.listener.RecognizeAsync(RecognizeMode.Multiple);

            //Create silence timout timer
            this.silenceTimeout = new System.Timers.Timer(timeoutInterval);
            // Elapsed runs on a thread-pool thread, so IsListeningChanged handlers may be called
            // off the UI thread.
            this.silenceTimeout.Elapsed += silenceTimeout_Elapsed;

            //Stop/Reset timer when it reaches the interval
            this.silenceTimeout.AutoReset = false;

            Console.WriteLine("Voice created");
        }

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public event EventHandler<BoolChangedEventArgs> IsListeningChanged;

        public string Address
        {
            get { return address; }
            // Loads the new name as one more grammar. Earlier grammars, including the old name,
            // stay loaded, but only a phrase equal to the current Address activates listening.
            set
            {
                //Change the id Listener is listening for
                listener.LoadGrammarAsync(new Grammar(new GrammarBuilder(new Choices(value))));
                address = value;
            }
        }

        public int TimeoutInterval
        {
            get { return timeoutInterval; }
            // Only stores the value; the timer keeps the interval it was created with, 10000 ms
            // unless this was set first.
            set { timeoutInterval = value; }
        }

        public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }
        public bool IsListening
        {
            get { return isListening; }
            set
            {
                isListening = value;

                if (IsListeningChanged != null)
                {
                    IsListeningChanged(this, new BoolChangedEventArgs(isListening));
                }
            }
        }

        /// <summary>
        /// Turns listening off when no speech has come within the interval since the last result. The
        /// timer does not restart itself.
        /// </summary>
        private void silenceTimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            Console.WriteLine("Timeout");
            IsListening = false;
        }

        private void listener_SpeechRecognitionRejected(object sender, SpeechRecognitionRejectedEventArgs e)
        {
            silenceTimeout.Start();
        }

        private void listener_SpeechDetected(object sender, SpeechDetectedEventArgs e)
        {
            //when a speach command is dectected if there is there a timer going on then stop the timer because the voice timeout doesnt matter anymore
            Console.WriteLine("Speech detected");
            // Speech in progress holds off the timeout; each result, accepted or rejected, starts the
            // countdown again.
            silenceTimeout.Stop();
        }

        /// <summary>
        /// When a command is heard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listener_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            string phrase = e.Result.Text;

            // Every result restarts the silence timer, whether or not it is accepted or activates
            // listening.
            if (e.Result.Confidence < minReqConfidence)
            {
                silenceTimeout.Start();
                return;
            }

            //If already listening, pass the recognized phrase on
            if (IsListening)
            {
                // Once active, every accepted phrase but the name goes to the observers.
                Console.WriteLine("Speech Recognized: " + phrase);
                if (phrase != Address && DataReceived != null)
                {
                    DataReceived(this, new DataReceivedEventArgs(this.GetType().Name, phrase));
                }
            }
            else if (phrase == Address)
            {
                //if someone says the voice activation word activate
                //notify app active
                IsListening = true;
            }

            //once a command is heard start the countdown
            silenceTimeout.Start();
        }

        public void LoadGrammarAsync(List<string> grammer)
        {
            foreach (var item in grammer)
            {
                Console.WriteLine("Loading <{0}> in to grammer", item);
            }
            // This grammar is loaded alongside those already loaded; none are unloaded.
            this.listener.LoadGrammarAsync(new Grammar(new GrammarBuilder(new Choices(grammer.ToArray()))));
        }

        public void SendAsync(string data)
        {
           Console.WriteLine(data);
        }

        public void Dispose()
        {
            Dispose(true);
        }
        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.silenceTimeout != null)
                    {
                        this.silenceTimeout.Dispose();
                    }

                    if (this.listener != null)
                    {
                        this.listener.Dispose();
                    }
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
    }
}
