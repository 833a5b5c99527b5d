using GalaSoft.MvvmLight.CommandWpf;
using SymeBex.NorreTro.Controls;

namespace SymeBex.NorreTro.Views
{
    /// <summary>
    /// Interaction logic for UpdateWindow.xaml
    /// </summary>
    public partial class UpdateWindow : SoldeNiaWindow
    {
    }
}
