/*
 * A dialog window built on SoldeNiaWindow with a progress bar and a status line; callers push each
 * new value through the two update methods.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : SoldeNiaWindow
    {
        public ProgressDialog()
        {
            InitializeComponent();
        }

        public void UpdateProgress(double progress)
        {
            Progress.Value = progress;
        }

        public void UpdateStatus(string status)
        {
            StatusText.Text = status;
        }
    }
}
