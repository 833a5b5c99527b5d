/*
 * Code-behind for a selection control that registers four dependency properties with CLR wrappers.
 * ButtonHeight and ButtonWidth are ints that default to 150 and 175, IO is a string that defaults
 * to "source", and IsList is a flag that defaults to false. The wrappers only forward to GetValue
 * and SetValue, so bindings and styles that set these properties have the same effect as code that
 * uses the wrappers.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    /// <summary>
    /// Interaction logic for DataInputSelection.xaml
    /// </summary>
    public partial class DataInputSelection : UserControl
    {
        /// <summary>
        /// Identifies the height of the buttons
        /// </summary>
        public static readonly DependencyProperty ButtonHeightProperty =
            DependencyProperty.Register("ButtonHeight", typeof(int), typeof(DataInputSelection), new PropertyMetadata(150));

        /// <summary>
        /// Identifies the width of the composite buttons
        /// </summary>
        public static readonly DependencyProperty ButtonWidthProperty =
            DependencyProperty.Register("ButtonWidth", typeof(int), typeof(DataInputSelection), new PropertyMetadata(175));

        /// <summary>
        /// IO holds free text rather than a fixed set of choices; with no value set it reads as
        /// "source".
        /// </summary>
        public static readonly DependencyProperty IOProperty =
            DependencyProperty.Register("IO", typeof(string), typeof(DataInputSelection), new PropertyMetadata("source"));

        /// <summary>
        /// IsList stays false until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty IsListProperty =
            DependencyProperty.Register("IsList", typeof(bool), typeof(DataInputSelection), new PropertyMetadata(false));

        /// <summary>
        /// Builds the control's declared content; the registered defaults already apply by then.
        /// </summary>
        public DataInputSelection()
        { InitializeComponent(); }

        /// <summary>
        /// Gets or sets the height of the button.
        /// </summary>
        public int ButtonHeight
        {
            get
            {
                return (int)GetValue(ButtonHeightProperty);
            }

            set
            {
                this.SetValue(ButtonHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the width of the button.
        /// </summary>
        public int ButtonWidth
        {
            get
            {
                return (int)GetValue(ButtonWidthProperty);
            }

            set
            {
                this.SetValue(ButtonWidthProperty, value);
            }
        }

        /// <summary>
        /// Because IO is typed as string, the getter's cast succeeds for null as well as for any
        /// text that was set.
        /// </summary>
        public string IO
        {
            get
            {
                return (string)GetValue(IOProperty);
            }

            set
            {
                this.SetValue(IOProperty, value);
            }
        }

        public bool IsList
        {
            get
            {
                return (bool)GetValue(IsListProperty);
            }

            set
            {
                this.SetValue(IsListProperty, value);
            }
        }
    }
}
