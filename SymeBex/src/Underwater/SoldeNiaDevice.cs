using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Helpers;


namespace SymeBex.Underwater
{
    /// <summary>
    /// Base class for a camera or auxiliary device that turns command names from its settings file
    /// into lists of (command text, wait time) pairs.
    /// </summary>
    public abstract class SoldeNiaDevice : INotifier
    {
        private ISettingsService settings;
        private string deviceName;

        public abstract bool ConvertTemperature(string input, out decimal temperature);

        /// <summary>
        /// Caches each resolved command name, so settings are read only on the first lookup of a
        /// name.
        /// </summary>
        private Dictionary<string, IList<Tuple<string, int>>> commandDictionary = new Dictionary<string, IList<Tuple<string, int>>>();

        public SoldeNiaDevice(ISettingsService settings, string deviceName)
        {
            this.settings = settings;
            this.deviceName = deviceName;
        }


        #region SoldeNiaMessager
        public event EventHandler<NotifyEventArgs> Notify;

        #endregion

        #region Parsing Helpers



        /// <summary>
        /// Strips the "(command)" marker and reads "text:wait" at the last colon; "STOP:500" gives
        /// ("STOP", 500), "LT:1:15" gives ("LT:1", 15), and a missing or non-integer wait falls back
        /// to the default.
        /// </summary>
        private ICollection<Tuple<string, int>> ParseAction(string action, int defaultWaitTime)
        {
            string[] cmd = Regex.Split(action.Replace("(command)", ""), ":(?=[^:]*$)");

            // Regex.Split always returns at least one element, so this branch never runs.
            if (cmd.Length < 1)
            {
                return new Tuple<string, int>[] { new Tuple<string, int>("Improper embedded command usage: command:waitTime", 0) };
            }

            if (cmd.Length == 2 && Numbers.IsInt(cmd[1]))
            {
                int waitTime = Convert.ToInt32(cmd[1]);
                return new Tuple<string, int>[] { new Tuple<string, int>(cmd[0], waitTime) };
            }

            return new Tuple<string, int>[] { new Tuple<string, int>(cmd[0], defaultWaitTime) };
        }

        private bool IsMyAlternative(string alternatives, int defaultWaitTime, out ICollection<Tuple<string, int>> myAlternative)
        {
            return (IsMyAlternative(alternatives.Split(','), defaultWaitTime, out myAlternative));
        }

        /// <summary>
        /// Picks the first comma-separated alternative that carries this device's name in brackets,
        /// so "[Skate]X:100" gives ("X", 100) on a Skate.
        /// </summary>
        private bool IsMyAlternative(string[] alternatives, int defaultWaitTime, out ICollection<Tuple<string, int>> myAlternative)
        {
            myAlternative = null;
            Console.WriteLine(deviceName);
                
            var myAlt = alternatives.FirstOrDefault(c => c.Contains("[" + deviceName + "]"));
            if (myAlt != null)
            {
                myAlt = myAlt.Replace("[" + deviceName + "]", "");
                myAlternative = ParseAction(myAlt, defaultWaitTime);
                return true;
            }
            return false;
        }

        private ICollection<Tuple<string, int>> ParseSequence(string sequence, int defaultWaitTime)
        {
            return ParseSequence(sequence.Split(','), defaultWaitTime);
        }

        /// <summary>
        /// An entry without "(command)" is looked up again as a command name, so sequences can
        /// nest; a sequence that refers back to itself recurses without end.
        /// </summary>
        private ICollection<Tuple<string, int>> ParseSequence(string[] sequence, int defaultWaitTime)
        {
            var seq = new List<Tuple<string, int>>();
            foreach (var subCmd in sequence)
            {
                if (!subCmd.Contains("(command)"))
                    seq.AddRange(RetrieveCommand(subCmd));
                else
                    seq.AddRange(ParseAction(subCmd, defaultWaitTime));
            }
            return seq;
        }

        #endregion
        
        /// <summary>
        /// Resolves a command with this precedence: cached entry, then an alternative for this
        /// device, then "seq", then "cmd", else a "not implemented" text that is cached too.
        /// </summary>
        public ICollection<Tuple<string, int>> RetrieveCommand(string commandName, string args = "")
        {
            //determine if we have already processed the alternative to see if it is 
            //lighter to look up within the dictionary
            if (commandDictionary.ContainsKey(commandName))
            {
                var cmd = commandDictionary[commandName];
                // Args are appended only to the first pair, and a new array is built so the cached
                // entry stays unchanged. A first altCmd or seq lookup returns through here too.
                if (args != "")
                    cmd = new Tuple<string, int>[] { new Tuple<string, int>(cmd[0].Item1 + args, cmd[0].Item2) }; ;
                return cmd;
            }
            
            
            var settingsInfo = settings.Load(commandName);
            // A per-command "wait" attribute overrides the default, but only when it parses as an
            // integer.
            int defaultWaitTime = settings.Load<int>("DefaultWait");
            if (settingsInfo.Attributes.Keys.Contains("wait")
                && Numbers.IsInt(settingsInfo.Attributes["wait"]))
                defaultWaitTime = Convert.ToInt32(settingsInfo.Attributes["wait"]);

            ICollection<Tuple<string, int>> myCmdAlt;
            if (settingsInfo.Attributes.ContainsKey("altCmd") //contains an alternative commands
                && IsMyAlternative(settingsInfo.Attributes["altCmd"], defaultWaitTime, out myCmdAlt)) //is this MY SoldeNiaDevice
            {
                //if so, map the alternative
                commandDictionary.Add(commandName, myCmdAlt.ToList());
                
                //return requested, with the args appended as on every later lookup
                return RetrieveCommand(commandName, args);
            }

            
            ICollection<Tuple<string, int>> myCommandSeq;
            if (settingsInfo.Attributes.ContainsKey("seq"))
            {
                myCommandSeq = ParseSequence(settingsInfo.Attributes["seq"], defaultWaitTime);

                //add the conversion
                commandDictionary.Add(commandName, myCommandSeq.ToList());

                //return requested, with the args appended as on every later lookup
                return RetrieveCommand(commandName, args);
            }

            if (settingsInfo.Attributes.ContainsKey("cmd"))
            {
                var cmd = new Tuple<string, int>[] { new Tuple<string, int>(settingsInfo.Attributes["cmd"], defaultWaitTime) };
                commandDictionary.Add(commandName, cmd);
                if (args != "")
                    cmd = new Tuple<string, int>[] { new Tuple<string, int>(cmd[0].Item1+args, cmd[0].Item2) }; ;
                return cmd;
            }
            var ret = new Tuple<string, int>[] { new Tuple<string, int>(commandName + " not implemented.", defaultWaitTime) };
            commandDictionary.Add(commandName, ret);
            return ret;
        }

        #region SoldeNiaMessager handlers
        private void OnNotify(object n)
        {
            if (Notify != null)
                Notify(this, new NotifyEventArgs(n, MessageTypes.SoldeNiaCommand));
        }
        #endregion
    }
}
