using System;

namespace SymeBex.Command
{
    /// <summary>
    /// MvvmLight's RelayCommand under the name the SymeBex files use.
    /// </summary>
    public class RelayCommand : GalaSoft.MvvmLight.Command.RelayCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }

    /// <summary>
    /// MvvmLight's RelayCommand&lt;T&gt; under the name the SymeBex files use.
    /// </summary>
    public class RelayCommand<T> : GalaSoft.MvvmLight.Command.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
