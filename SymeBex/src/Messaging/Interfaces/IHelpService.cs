/*
 * Help lookup by entry name, also offered as a RelayCommand, with a SourceChanged event that
 * carries HelpEventArgs.
 */
using System;
using SymeBex.Messaging.Services;
using SymeBex.Command;

namespace SymeBex.Messaging.Interfaces
{
    public interface IHelpService
    {
        RelayCommand<string> GetHelpCmd { get; }
        void GetHelp(string entry);
        event EventHandler<HelpEventArgs> SourceChanged;
    }
}
