/*
 * Runs text commands against a controlling object's public methods and replies over a
 * communicator. Every non-empty message from the communicator's DataReceived goes to ParseInput.
 * ParseInput splits the message on SplitChar into a method name and string arguments.
 * ExecuteMethod then picks a public instance method by case-insensitive name and argument count.
 * It converts each argument with Convert.ChangeType and invokes the method. The result, or a usage
 * or error text, is returned as a string and sent back through SendAsync, so callers always get a
 * textual reply.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Timers;
using SymeBex;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Helpers;

namespace SymeBex.Communicators
{
    public class SoldeNiaParser
    {
        /// <summary>
        /// Object whose public instance methods become callable commands; it is fixed at
        /// construction.
        /// </summary>
        private object controllingClass;
        private ICommunicator communicator;
        private string splitChar = ":";
        private Timer commandTimeout;
        public SoldeNiaParser(object controllingClass, ICommunicator communicator)
        {
            this.controllingClass = controllingClass;
            this.communicator = communicator;
            this.communicator.DataReceived += communicator_DataReceived;
            
        }
        public string SplitChar
        {
            get { return splitChar; }
            set { splitChar = value; }
        }

        /// <summary>
        /// Only the empty string is filtered out. Every other reply is sent back, including error
        /// and usage text, and a null Data reaches ParseInput and replies "Error".
        /// </summary>
        void communicator_DataReceived(object sender, DataReceivedEventArgs e)
        {
            if(e.Data != "")
                communicator.SendAsync(ParseInput(e.Data));
        }

        /// <summary>
        /// Type.GetMethods includes inherited public members such as ToString and property
        /// accessors, so the list is wider than the type's own methods.
        /// </summary>
        public static IEnumerable<string> GetMethods(Type type, bool spaceOnCapital = false)
        {
                return type.GetMethods().Select(n => (spaceOnCapital) ? Strings.AddSpacesToSentence(n.Name) : n.Name);
        }

        public string ParseInput(string input)
        {
            if (input == null || input == "") return "Error";
            

            // Regex.Escape makes the separator literal, so "." or "|" work. For example,
            // "SetSpeed:5:fast" with ":" gives method "SetSpeed" and arguments "5" and "fast".
            string[] splitInput = Regex.Split(input, Regex.Escape(splitChar));
            string method = splitInput[0];
            List<object> args = new List<object>();
            
            for(int i = 1; i < splitInput.Length; i++)
            {
                args.Add(splitInput[i]);
            }

            // Spaces and slashes are stripped from the name, so "/Set Speed" matches SetSpeed. The
            // argument array is never null here, even with no arguments.
            return ExecuteMethod(method.Replace(" ", "").Replace("/", ""), args.ToArray());

        }

        private string ExecuteMethod(string methodName, object[] args)
        {
            // Public instance methods include those inherited from object, so "ToString" or
            // "GetHashCode" can be called as commands.
            var methods = controllingClass.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
            string s = "";

            
            // "?" returns a help listing of every callable method and its parameter names and
            // types instead of invoking anything.
            if (methodName == "?")
            {
                s += "--- MethodUsage ---\n" +
                     "method:args1:args2:...\n\n" +
                     "Accessible Methods:\n";
                foreach (var m in methods)
                {
                    s += "--- Method " + m.Name + " ---\n";
                    foreach (var p in m.GetParameters())
                    {
                        s += "{Name: "+p.Name + " Type: "+ p.ParameterType+"}\n";
                    }

                }
                return s;
            }

            // The case-insensitive name match gathers every overload, which are then narrowed by
            // argument count.
            var overloaded = methods.Where(meth => meth.Name.ToLower() == methodName.ToLower()).ToList();
            MethodInfo method = null;

            if (overloaded.Count() > 0)
            {
                // First throws when no overload takes exactly that many arguments. The empty catch
                // leaves method null, which leads to the listing of the available overloads below.
                if (args != null) { try { method = overloaded.First(c => c.GetParameters().Length == args.Length); } catch { } }
                else { method = overloaded.First(c => c.GetParameters().Length == 0); }
                if (method == null)
                {
                    s += "Method: " + methodName + " does not exist with supplied params. Options:\n";
                    foreach (var m in overloaded)
                    {
                        s += "--- Method " + m.Name + " ---\n";
                        foreach (var p in m.GetParameters())
                        {
                            s += "{Name: " + p.Name + " Type: " + p.ParameterType + "}\n";
                        }
                    }
                    return s;
                }

            }
            else
            {
                return s += "Method " + methodName + " does not exist\n";
            }

            Console.WriteLine("MethodFound");

            var methodParams = method.GetParameters();

            // Usage text for the chosen method, appended to conversion and invocation errors so
            // the caller sees the expected signature.
            string methodUse = "\n--- MethodUsage ---\n" +
                                 "method:args1:args2:...\n";
            foreach (var p in methodParams)
            {
                methodUse += "{methodName: " + p.Name + " type: " + p.ParameterType + "}\n";
            }
            

            for (int i = 0; i < methodParams.Length; i++)
            {
                try
                {
                    // Arguments are replaced in place. For example, "5" for an int parameter
                    // becomes 5, while "abc" throws and returns the conversion error with the
                    // usage text.
                    args[i] = Convert.ChangeType(args[i], methodParams[i].ParameterType);
                }
                catch
                {
                    return s += "Could not convert param: " + args[i] + " , type: " + args[i].GetType()+ "  to " +
                               methodParams[i].ParameterType + " " + methodUse + "\n";
                }
            }

            try
            {
                // Convert.ToString turns a null result, as from a void method, into an empty
                // string, so the reply is empty.
                return Convert.ToString(method.Invoke(controllingClass, args));
            }
            catch
            {
                // Any exception thrown by the invoked method is reduced to this generic message;
                // its details are not returned.
                return s += "Could not execute " + methodName + " " + methodUse + "\n";
            }
            
        }
    }
}
