using SymeBex.Command;
using SymeBex.Messaging.Services;
using System;

namespace SymeBex.Messaging.Interfaces
{
    /// <summary>
    /// Help Service Interface
    /// </summary>
    public interface IHelpService
    {
        /// <summary>
        /// Occurs when [source changed].
        /// </summary>
        event EventHandler<HelpEventArgs> SourceChanged;

        /// <summary>
        /// Gets the get help command.
        /// </summary>
        RelayCommand<string> GetHelpCmd { get; }

        /// <summary>
        /// Gets the help.
        /// </summary>
        /// <param name="entry">The entry.</param>
        void GetHelp(string entry);
    }
}
