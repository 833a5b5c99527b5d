/*
 * Code-behind for a picture button that exposes a help key and a command as dependency properties,
 * so XAML can set or bind both.
 */
#nullable disable
using System.Windows;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls
{
    public partial class PictureButton
    {
        public PictureButton()
        {
            InitializeComponent();
        }

        public string HelpKey
        {
            get => (string)GetValue(HelpKeyProperty);
            set => SetValue(HelpKeyProperty, value);
        }

        public ICommand PictureCommand
        {
            get => GetValue(PictureButtonCommandProperty) as ICommand;
            set => SetValue(PictureButtonCommandProperty, value);
        }


        /// <summary>
        /// The help key is "Picture" unless it is set.
        /// </summary>
        public static readonly DependencyProperty HelpKeyProperty =
            DependencyProperty.Register(nameof(HelpKey), typeof(string), typeof(PictureButton), new PropertyMetadata("Picture"));

        /// <summary>
        /// Registered under the name PictureCommand, which XAML uses, while the field is named
        /// PictureButtonCommandProperty. There is no default metadata, so the command is null until
        /// it is set.
        /// </summary>
        public static readonly DependencyProperty PictureButtonCommandProperty =
            DependencyProperty.Register(nameof(PictureCommand), typeof(ICommand), typeof(PictureButton));
    }
}
