namespace SymeBex.Controls.Devices.Helpers
{
    #region Using Directives

    using System;
    using System.Windows.Threading;

    using SymeBex.Interfaces;

    #endregion

    /// <summary>
    /// Runs work on the UI thread through the WPF dispatcher; SoldeNiaDialogService shows its
    /// dialogs through it.
    /// </summary>
    public class WpfDispatcher : IDispatcher
    {
        #region Fields

        private readonly Dispatcher dispatcher;

        #endregion

        #region Constructors and Destructors

        public WpfDispatcher(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Runs the action at once when called on the UI thread, else waits for the UI thread to
        /// run it.
        /// </summary>
        public void Invoke(Action action)
        {
            this.dispatcher.Invoke(action);
        }

        public T Invoke<T>(Func<T> func)
        {
            return this.dispatcher.Invoke(func);
        }

        #endregion
    }
}
