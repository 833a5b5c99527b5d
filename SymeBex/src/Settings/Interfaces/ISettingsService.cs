/*
 * Settings contract keyed by entry name: it opens a file, updates or removes entries, and loads
 * them as XInfo or as a typed value, with createNewIfDoesntExist defaulting to true.
 */
using SymeBex.Interfaces;
using System.Collections.Generic;

namespace SymeBex.Settings.Interfaces
{
    public interface ISettingsService : IError
    {
        void Open(string fileName, bool overwrite = false);
        void Update(string entry, string nodeValue = "", Dictionary<string, string> attributes = null);
        void Remove(string entry);
        XInfo Load(string entry, bool createNewIfDoesntExist = true);
        T Load<T>(string entry, bool createNewIfDoesntExist = true);
        bool TryLoad<T>(string entry, out T value);
    }
}
