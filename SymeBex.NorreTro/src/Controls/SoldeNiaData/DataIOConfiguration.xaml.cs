/*
 * Code-behind for a data-connection configuration control with four dependency properties: Named,
 * PositionButtons, ShowPreview and Title. Each has a CLR wrapper that only reads or writes the
 * registered value. Their defaults are false, Dock.Left, true and "Connecting to data source".
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    /// <summary>
    /// Interaction logic for DataIOConfiguration.xaml
    /// </summary>
    public partial class DataIOConfiguration : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataIOConfiguration"/> class.
        /// </summary>
        public DataIOConfiguration()
        {
            // Loads the control's declared content. Values that a parent sets later take
            // precedence over the defaults registered below.
            InitializeComponent();
        }

        /// <summary>
        /// Named defaults to false. The getter's direct cast to bool holds because the property is
        /// registered with the bool type.
        /// </summary>
        public static readonly DependencyProperty NamedProperty =
            DependencyProperty.Register("Named", typeof(bool), typeof(DataIOConfiguration), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the PositionButtons property
        /// </summary>
        public static readonly DependencyProperty PositionButtonsProperty =
            DependencyProperty.Register("PositionButtons", typeof(Dock), typeof(DataIOConfiguration), new PropertyMetadata(Dock.Left));

        /// <summary>
        /// ShowPreview reads as true unless a caller sets it to false.
        /// </summary>
        public static readonly DependencyProperty ShowPreviewProperty =
            DependencyProperty.Register("ShowPreview", typeof(bool), typeof(DataIOConfiguration), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the Title property
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DataIOConfiguration), new PropertyMetadata("Connecting to data source"));

        public bool Named
        {
            get
            {
                return (bool)GetValue(NamedProperty);
            }

            set
            {
                this.SetValue(NamedProperty, value);
            }
        }

        /// <summary>
        /// Holds a Dock value, so Left, Top, Right and Bottom are accepted; the default is Left.
        /// </summary>
        public Dock PositionButtons
        {
            get
            {
                return (Dock)GetValue(PositionButtonsProperty);
            }

            set
            {
                this.SetValue(PositionButtonsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }

            set
            {
                this.SetValue(TitleProperty, value);
            }
        }

        public bool ShowPreview
        {
            get
            {
                return (bool)GetValue(ShowPreviewProperty);
            }

            set
            {
                this.SetValue(ShowPreviewProperty, value);
            }
        }
    }
}
