using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    public partial class Definition : UserControl
    {
        /// <summary>
        /// Identifies the IsEditing property
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(Definition), new PropertyMetadata(false));

        /// <summary>
        /// Editing mode is off until IsEditing is set.
        /// </summary>
        public Definition()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is being edited.
        /// </summary>
        public bool IsEditing
        {
            // XAML bindings read and write IsEditingProperty without passing through these
            // accessors.
            get => (bool)this.GetValue(IsEditingProperty);
            set => this.SetValue(IsEditingProperty, value);
        }
    }
}
