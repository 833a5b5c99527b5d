/*
 * A single Error event whose arguments are StringEventArgs; ISettingsService extends it.
 */
using System;

using SymeBex.EventArgsLib;

namespace SymeBex.Interfaces
{
    public interface IError
    {
        event EventHandler<StringEventArgs> Error;
    }
}
