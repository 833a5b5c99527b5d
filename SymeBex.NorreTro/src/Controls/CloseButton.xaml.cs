/*
 * A button whose only code loads its XAML-defined look in the constructor.
 */
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for CloseButton.xaml
    /// </summary>
    public partial class CloseButton : Button
    {
        #region Public Constructors

        public CloseButton()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
