using System.Windows;
namespace SymeBex.Messaging.Interfaces
{
    /// <summary>
    /// Shows a message box; the title defaults to "SoldeNia".
    /// </summary>
    public interface IDialogService : INotifiable
    {
        MessageBoxResult Show(string message, string title = "SoldeNia", MessageBoxButton buttons = MessageBoxButton.OK);
    }
}
