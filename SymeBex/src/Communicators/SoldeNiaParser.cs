using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators.EventArgsLib;
using System.Timers;


namespace SymeBex.Communicators
{
    /// <summary>
    /// Maps text such as "SetSpeed:5" to a public instance method of controllingClass through
    /// reflection and returns the reply as text.
    /// </summary>
    public class SoldeNiaParser
    {
        object controllingClass;
        ICommunicator communicator;
        string splitChar = ":";
        Timer commandTimeout;

        public SoldeNiaParser(object controllingClass, ICommunicator communicator)
        {
            this.controllingClass = controllingClass;
            this.communicator = communicator;
            communicator.DataReceived += communicator_DataReceived;
        }

        public string SplitChar
        {
            get
            {
                return splitChar;
            }
            set
            {
                splitChar = value;
            }
        }

        void communicator_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // Empty data gets no reply; anything else, including error text, is sent back.
            if (e.Data != "")
            {
                communicator.SendAsync(ParseInput(e.Data));
            }
        }

        public static IEnumerable<string> GetMethods(Type type, bool spaceOnCapital = false)
        {
            return from n in type.GetMethods() select spaceOnCapital ? SymeBex.Helpers.Strings.AddSpacesToSentence(n.Name) : n.Name;
        }

        public string ParseInput(string input)
        {
            //If input is empty, then return error.
            if (input == null || input == "")
                return "Error";

            //Split by the split character to separate the method name from its arguments
            string[] rawParams = Regex.Split(input, Regex.Escape(splitChar));

            // Regex.Escape makes characters such as "." or "|" split literally. For example
            // "SetSpeed:5" gives the name "SetSpeed" and one argument "5"; an argument cannot
            // contain the split character.
            string methodName = rawParams[0];
            List<object> paramaters = new List<object>();
            for (int i = 1; i < rawParams.Length; i++)
            {
                paramaters.Add(rawParams[i]);
            }
            // Spaces and slashes are removed only from the name, so "Set Speed" or "/SetSpeed"
            // still match; arguments keep them.
            return ExecuteMethod(methodName.Replace(" ", "").Replace("/",""), paramaters.ToArray());
        }

        private string ExecuteMethod(string methodName, object[] args)
        {
            //Get all methods
            MethodInfo[] methods = controllingClass.GetType().GetMethods(BindingFlags.Public|BindingFlags.Instance);
            
            //Default answer for the client
            string answer = "";

            //Show all methods
            if (methodName == "?")
            {
                // This listing includes public methods inherited from object, such as ToString,
                // which can be called the same way.
                answer += "--- MethodUsage ---\nmethod:args1:args2:...\n\nAccessible Methods:\n";
                foreach (var meth in methods)
                {
                    answer += "--- Method " + meth.Name + " ---\n";
                    
                    foreach (var p in meth.GetParameters())
                        answer += "{Name: " + p.Name + " Type: " + p.ParameterType + "}\n";
                }
                return answer;
            }
            else //If not show all methods, proceed to execute method
            {
                //CHeck which methods have the same names, in case of overloading
                List<MethodInfo> methodsByName = methods.Where(meth => meth.Name.ToLower() == methodName.ToLower()).ToList();

                //execute
                MethodInfo mi = null;

                //if a method is found by name
                if (methodsByName.Count() > 0)
                {
                    //Check if there's arguments, else look for a method without parameters
                    if (args != null)
                    {
                        //Try identifying the one with the correct parameters, else return null
                        try
                        {
                            // The first overload with the right argument count wins, whatever its
                            // parameter types. First throws when none has that count, and the
                            // catch leaves mi null so the options are listed.
                            mi = methodsByName.First((c) => c.GetParameters().Length == args.Length);
                        }
                        catch { } //Just leave it.
                    }

                    else
                    {
                        mi = methodsByName.First((c) => c.GetParameters().Length == 0);
                    }

                    //Check if any of the methods have the correct required parameters
                    if (mi == null)
                    {
                        answer += "Method: " + methodName + " does not exist with supplied params. Options:\n";
                        foreach (var meth in methodsByName)
                        {

                            answer += "--- Method " + meth.Name + " ---\n";

                            foreach (var p in meth.GetParameters())
                                answer += "{Name: " + p.Name + " Type: " + p.ParameterType + "}\n";
                        }

                        return answer;
                    }
                }
                //If nothing, then say that nothing was found
                else
                {
                    answer += "Method " + methodName + " does not exist\n";
                    return answer;
                }

                Console.WriteLine("MethodFound");

                ParameterInfo[] pi = mi.GetParameters();

                //Create method usage text
                string methodUsage = "\n--- MethodUsage ---\nmethod:args1:args2:...\n";
                foreach (var p in pi)
                    methodUsage += "{methodName: " + p.Name + " type: " + p.ParameterType + "}\n";

                for (int i = 0; i < pi.Length; i++)
                {
                    try
                    {
                        // Each argument is still a string here; Convert.ChangeType uses the
                        // current culture, so "5" becomes int 5.
                        args[i] = Convert.ChangeType(args[i], pi[i].ParameterType);
                    }
                    catch
                    {
                        answer += "Could not convert param: " + args[i] + " , type: " + args[i].GetType() + "  to " + pi[i].ParameterType + " " + methodUsage + "\n";
                        return answer;
                    }
                }

                // An exception thrown by the invoked method is reported as a failed execute, not
                // passed on to the caller.
                try
                {
                    // A void method gives null, which Convert.ToString answers with "".
                    return Convert.ToString(mi.Invoke(controllingClass, args));
                }
                catch
                {
                    answer += "Could not execute " + methodName + " " + methodUsage + "\n";
                    return answer;
                }
            }
        }
    }
}
