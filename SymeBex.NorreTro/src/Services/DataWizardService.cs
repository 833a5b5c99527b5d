/*
 * Holds a data IO collection view model, a data selection view model, a notifier and an io string
 * as one observable object. Each property raises a change notification through Set when reassigned
 * to a different value. The constructor assigns the fields directly and raises none.
 */
using GalaSoft.MvvmLight;
using SymeBex.Messaging.Interfaces;
using SymeBex.NorreTro.ViewModels;
using SymeBex.ViewModels;

namespace SymeBex.NorreTro.Services;

public class DataWizardService : ObservableObject
{
    private DataIOCollectionVM collectionVM;

    private DataSelectionVM dataSelectionVM;

    private string io;

    private INotifier notifier;

    public DataWizardService(DataIOCollectionVM collectionVM, DataSelectionVM selectionVM, INotifier notifier, string io)
    {
        this.collectionVM = collectionVM;
        dataSelectionVM = selectionVM;
        this.notifier = notifier;
        this.io = io;
    }

    public DataIOCollectionVM CollectionVM { get => collectionVM; set => Set(ref collectionVM, value); }

    public DataSelectionVM DataSelectionVM { get => dataSelectionVM; set => Set(ref dataSelectionVM, value); }
    public string IO { get => io; set => Set(ref io, value); }

    public INotifier Notifier { get => notifier; set => Set(ref notifier, value); }
}
