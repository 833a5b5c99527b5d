using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

namespace SymeBex.Devices
{
    /// <summary>
    /// Base for every device: turns command names into (command text, wait in ms) pairs read from
    /// the device's XML settings and caches them per instance.
    /// </summary>
    public abstract class SoldeNiaDevice : INotifier
    {
        private ISettingsService settings;
        private string deviceName;
        /// <summary>
        /// Cache keyed by command name. Errors are cached too, so a missing command is reported the
        /// same way on every later call without reloading settings.
        /// </summary>
        private Dictionary<string, IList<Tuple<string, int>>> commandDictionary = new Dictionary<string,IList<Tuple<string,int>>>();

        /// <summary>
        /// Step 1 in processing commands. Sets the settings that manage commands emitted from device.
        /// </summary>
        public SoldeNiaDevice(ISettingsService settings, string deviceName)
        {
            this.settings = settings;
            this.deviceName = deviceName;
        }

        public event EventHandler<NotifyEventArgs> Notify;

        
        /// <summary>
        /// Extracts the embedded command message from the xml attribute <paramref name="action"/>. An example of an embedded command is the TestingLaser delta for the Chimaera: 
        /// 
        ///     <TestingLaser closeDark="togg" altCmd="LD" openDark="togg" cmd="LT:1" seq="" wait="10" />
        /// 
        /// Notice the "LD" or "LT:1" attributes. These will be suffixed with "(command)" to indicate that they are meant to have an xml attribute request recursively from the settings service.
        /// </summary>
        /// <param name="action">The contents of the xml attribute i.e. LD(command)</param>
        /// <param name="defaultWaitTime">The default wait time in ms associated with a command</param>
        /// <returns>If found request was successful the contents of the xml file otherwise an error Tuple</returns>
        private ICollection<Tuple<string, int>> ParseAction(string action, int defaultWaitTime)
        {
            // The wait follows the last colon, so "LT:1(command):15" (i.e. "LT:1:15") gives command
            // "LT:1" with wait 15.
            var atts = action.Replace("(command)", "");
            var waitBreakdown = Regex.Split(atts, ":(?=[^:]*$)");
            int wait;
            // Regex.Split always returns at least one element, so this branch never runs.
            if (waitBreakdown.Length < 1)
            {
                return new Tuple<string, int>[1] { new Tuple<string, int>("Improper embedded command usage: command:waitTime", 0) };
            }
            else if (waitBreakdown.Length == 2)
            {
                // A non-numeric wait such as "LD:x" keeps "LD" and uses the default wait.
                if (SymeBex.Helpers.Numbers.IsInt(waitBreakdown[1]))
                {
                    wait = Convert.ToInt32(waitBreakdown[1]);
                    return new Tuple<string, int>[1] { new Tuple<string, int>(waitBreakdown[0], wait) };
                }
            }

            return new Tuple<string, int>[1] { new Tuple<string, int>(waitBreakdown[0], defaultWaitTime) };                
        }

        /// <summary>
        /// Step 2 in processing commands. Checks whether the xml file request supports alternative commands depending on camera.
        /// 
        /// i.e. Gen2 needs TD vs Chimaera LD
        /// 
        /// "[Chimaera]LD,[Gen2]TD"
        /// </summary>
        /// <param name="alternatives">The possible alternative commands</param>
        /// <param name="myAlternative">The found alternative in the case that deviceName is to be preceded</param>
        /// <returns>If preceding bracket was found</returns>
        private bool IsMyAlternative(string alternatives, int defaultWaitTime, out ICollection<Tuple<string, int>> myAlternative)
        {
            return IsMyAlternative(alternatives.Split(','), defaultWaitTime, out myAlternative);
        }
        private bool IsMyAlternative(string[] alternatives, int defaultWaitTime, out ICollection<Tuple<string, int>> myAlternative)
        {
            myAlternative = null;
            Console.WriteLine(deviceName);
            // Only the first entry tagged with this device's name is used. The match is a plain
            // substring test, so the tag must equal deviceName exactly, e.g. "[1CamAlpha]".
            var alternative = alternatives.FirstOrDefault(c => c.Contains("[" + deviceName + "]"));
            if (alternative != null)
            {
                alternative = alternative.Replace("[" + deviceName + "]", "");
                myAlternative = ParseAction(alternative, defaultWaitTime);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Step 3 in processing commands. Checks whether the xml file request returns a set of commands to be emitted in a linked chain.
        /// 
        /// Real world example: 
        /// 
        ///     Gen2 needs to turn the vehicle lights offs, turn the testing laser on and wait for 15 ms.
        ///     
        ///     TestingLaser requests "EL:0,LT:1(command):15" which will parse the LT attribute with a command:waitTime value.
        /// </summary>
        /// <param name="sequence">The comma delimited set of commands to emit</param>
        /// <param name="defaultWaitTime">The command wait time to use in case the LT example above isn't value</param>
        /// <returns>The set of commands request needed to be emitted</returns>
        private ICollection<Tuple<string, int>> ParseSequence(string sequence, int defaultWaitTime)
        {
            return ParseSequence(sequence.Split(','), defaultWaitTime);
        }
        /// <summary>
        /// Plain entries are resolved recursively as named commands, each with its own cached wait.
        /// Entries marked "(command)" are taken literally. A sequence that names itself recurses
        /// without end, because nothing is cached until parsing finishes.
        /// </summary>
        private ICollection<Tuple<string, int>> ParseSequence(string[] sequence, int defaultWaitTime)
        {
            List<Tuple<string, int>> commands = new List<Tuple<string, int>>();
            foreach (var s in sequence)
            {
                if (!s.Contains("(command)"))
                {
                    commands.AddRange(RetrieveCommand(s));
                }
                else
                {
                    commands.AddRange(ParseAction(s, defaultWaitTime));
                }
            }
            return commands;
        }


        /// <summary>
        /// Main entry point for requesting a command. Upon first request the commands are stored in <see cref="commandDictionary"/>.
        /// 
        /// i.e. GetShutterSpeed()
        /// 
        /// {
        ///     return RetriveCommand(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(3))
        /// }
        /// 
        /// The second request checks this collection instead.
        /// 
        /// Sequences can also be requested with the <paramref name="args"/> variable. This <paramref name="args"/> will only parse the first command in the sequence.
        /// </summary>
        public ICollection<Tuple<string, int>> RetrieveCommand(string commandName, string args = "")
        {
            // A cached entry is returned as the stored list itself, so callers that modify the
            // result change the cache.
            if (commandDictionary.ContainsKey(commandName))
            {
                var targetCommand = commandDictionary[commandName];

                // args is appended only to the first command, e.g. cmd "SS" with args "10" gives
                // "SS10". The cached value stays unchanged.
                if (args != "")
                    targetCommand = new Tuple<string, int>[1] { new Tuple<string, int>(targetCommand[0].Item1 + args, targetCommand[0].Item2) };

                return targetCommand;
            }
            else
            {
                var results = settings.Load(commandName);
                // "DefaultWait" is read on every cache miss; a numeric "wait" attribute on the
                // command overrides it.
                var defaultWaitTime = settings.Load<int>("DefaultWait");

                if (results.Attributes.Keys.Contains("wait"))
                {
                    if (SymeBex.Helpers.Numbers.IsInt(results.Attributes["wait"]))
                    {
                        defaultWaitTime = Convert.ToInt32(results.Attributes["wait"]);
                    }
                }

                // Precedence is altCmd (only when it names this device), then seq, then cmd. An
                // altCmd without a match for this device falls through to seq or cmd.
                if (results.Attributes.ContainsKey("altCmd"))
                {
                    ICollection<Tuple<string, int>> myCmd;
                    if (IsMyAlternative(results.Attributes["altCmd"], defaultWaitTime, out myCmd))
                    {
                        // As on the cmd path, the cache holds the command without args and args
                        // are appended to the first command, on the first lookup as on later ones.
                        commandDictionary.Add(commandName, myCmd.ToList());
                        return RetrieveCommand(commandName, args);
                    }
                }

                if (results.Attributes.ContainsKey("seq"))
                {
                    var sequence = ParseSequence(results.Attributes["seq"], defaultWaitTime);
                    commandDictionary.Add(commandName, sequence.ToList());
                    return RetrieveCommand(commandName, args);
                }
                else if (results.Attributes.ContainsKey("cmd"))
                {
                    // The cache holds the command without args; the suffixed copy is built after
                    // caching.
                    var cmd = new Tuple<string,int>[1] { new Tuple<string,int>(results.Attributes["cmd"], defaultWaitTime) };
                    commandDictionary.Add(commandName, cmd);

                    if (args != "")
                        cmd = new Tuple<string, int>[1] { new Tuple<string, int>(cmd[0].Item1 + args, cmd[0].Item2) };

                    return cmd;
                }
                else
                {
                    // An unknown command is returned as a normal command tuple whose text is the
                    // error message, so callers cannot tell it apart by type.
                    var error = new Tuple<string, int>[1] { new Tuple<string, int>(commandName + " not implemented.", defaultWaitTime) };
                    commandDictionary.Add(commandName, error);
                    return error;
                }
            }
        }

        /// <summary>
        /// Utility function for firing Notify events.
        /// </summary>
        private void OnNotify(object n)
        {
            if (Notify != null)
                Notify(this, new NotifyEventArgs(n, MessageTypes.SoldeNiaCommand));
        }

        /// <summary>
        /// Convert full string to a temperature (decimal). Return <see cref="Boolean"/> indicating success.
        /// 
        /// i.e. "Temp:128" returns 128
        /// </summary>
        public abstract bool ConvertTemperature(string input, out decimal temperature);
    }
}
