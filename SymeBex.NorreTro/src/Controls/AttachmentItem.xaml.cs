/*
 * A user control that holds one attachment path and reports clicks on its close button to whoever
 * assigned CloseClicked. The path is stored through the base class's Set helper under the
 * AttachmentPath name.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for AttachmentItem.xaml
    /// </summary>
    public partial class AttachmentItem : UserControlBase
    {
        #region Public Fields

        public System.EventHandler CloseClicked;

        #endregion Public Fields

        #region Private Fields

        private string attachmentPath = string.Empty;

        #endregion Private Fields

        #region Public Constructors

        public AttachmentItem(string attachmentPath)
        {
            InitializeComponent();
            AttachmentPath = attachmentPath;
        }

        #endregion Public Constructors

        #region Public Properties

        public string AttachmentPath { get => attachmentPath; set => Set(nameof(AttachmentPath), ref attachmentPath, value); }

        #endregion Public Properties

        #region Private Methods

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes the control itself as sender, so a listener can tell which item was closed;
            // with no delegate assigned the click does nothing.
            CloseClicked?.Invoke(this, System.EventArgs.Empty);
        }

        #endregion Private Methods
    }
}
