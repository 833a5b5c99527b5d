/*
 * Abstracts showing a modal message box so callers get the user's button choice back.
 */
namespace SymeBex.Messaging.Interfaces
{
    using System.Windows;

    /// <summary>
    /// SymeBex.Messaging.Interfaces.IDialogService Interface
    /// </summary>
    public interface IDialogService
    {
        MessageBoxResult Show(string message, string title = "SoldeNia", MessageBoxButton buttons = MessageBoxButton.OK);
    }
}
