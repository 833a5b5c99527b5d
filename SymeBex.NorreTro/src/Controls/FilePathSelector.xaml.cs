using System.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls;

/// <summary>
///     Interaction logic for FilePathSelector.xaml
/// </summary>
public partial class FilePathSelector : UserControl
{
    /// <summary>
    /// All behaviour lives in XAML; the constructor only loads it.
    /// </summary>
    public FilePathSelector() => this.InitializeComponent();
}
