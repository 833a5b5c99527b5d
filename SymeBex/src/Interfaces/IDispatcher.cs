using System;

namespace SymeBex.Interfaces
{
    /// <summary>
    /// Runs work on the UI thread; the program implements it over the WPF dispatcher.
    /// </summary>
    public interface IDispatcher
    {
        void Invoke(Action action);

        T Invoke<T>(Func<T> func);
    }
}
