/*
 * Adds to Button one Forward flag, held in a dependency property whose default is true, so a
 * button that never sets it counts as forward.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    public partial class NextButton : Button
    {
        public static DependencyProperty ForwardProperty = DependencyProperty.Register
        (
            "Forward",
            typeof(bool),
            typeof(NextButton),
            new PropertyMetadata(true)
        );

        public NextButton()
        {
            InitializeComponent();
        }

        #region properties

        public bool Forward
        {
            get { return (bool)GetValue(ForwardProperty); }
            set { SetValue(ForwardProperty, value); }
        }

        #endregion properties
    }
}
