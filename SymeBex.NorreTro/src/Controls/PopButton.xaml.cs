/*
 * A user control whose command toggles a popup taken from its template, and whose many dependency
 * properties carry appearance and placement settings. The constructor wraps Pop in a RelayCommand
 * and stores it in PopCommand. OnApplyTemplate then caches the popup named "Pop", and every open
 * or close goes through that cached field, so Pop and Hide need the template applied first. Pop
 * and Hide keep IsVisible equal to popup.IsOpen. The close handler, the OK handler and the Enter
 * key each end in Hide. Pop_Opened recalculates VerticalOffset, which raises PropertyChanged.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.CommandWpf;

namespace SymeBex.NorreTro.Controls
{
    public partial class PopButton : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only in OnApplyTemplate. It stays null before the template is applied, or when the
        /// template has no element named "Pop", and Pop or Hide would then throw.
        /// </summary>
        private Popup popup;

        private double verticalOffset;

        public PopButton()
        {
            InitializeComponent();
            // Stored as a local value, so a value or binding given to PopCommand in XAML replaces
            // this toggle command.
            PopCommand = new RelayCommand(Pop);
        }

        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register(nameof(ButtonBackground), typeof(Brush), typeof(PopButton), 
                new(Brushes.Transparent));

        public static readonly DependencyProperty ButtonBorderProperty =
            DependencyProperty.Register(nameof(ButtonBorder), typeof(Brush), typeof(PopButton), 
                new(Brushes.Transparent));

        public static readonly DependencyProperty ButtonContentsProperty =
            DependencyProperty.Register(nameof(ButtonContents), typeof(object), typeof(PopButton),
                    new("Content"));

        public static readonly DependencyProperty HeaderMarginProperty =
            DependencyProperty.Register(nameof(HeaderMargin), typeof(Thickness), typeof(PopButton),
                new(new Thickness(5, 5, 5, 5)));

        /// <summary>
        /// Looked up once, when the type is first used, so Application.Current must exist and hold
        /// a "SubTitleStyle" resource or type initialization fails. Every instance shares that
        /// single Style as its default.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyProperty.Register(nameof(HeaderStyle), typeof(Style), typeof(PopButton),
                new(Application.Current.FindResource("SubTitleStyle")));

        public static readonly DependencyProperty HeadingProperty =
            DependencyProperty.Register(nameof(Heading), typeof(string), typeof(PopButton),
                new(string.Empty));

        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.Register(nameof(IsPinned), typeof(bool), typeof(PopButton), 
                new(false));

        public static readonly DependencyProperty IsVerticallyCenteredProperty =
            DependencyProperty.Register(nameof(IsVerticallyCentered), typeof(bool), typeof(PopButton),
                new(true));

        /// <summary>
        /// The IsVisible property below hides the inherited UIElement.IsVisible. Code that holds
        /// the control as a UIElement reads WPF's own visibility state, not this flag.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(PopButton), 
                new(false));

        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register(nameof(Placement), typeof(PlacementMode), typeof(PopButton),
                new(PlacementMode.Right));

        /// <summary>
        /// No default value, so it is null until the constructor assigns the toggle command.
        /// </summary>
        public static readonly DependencyProperty PopCommandProperty =
            DependencyProperty.Register(nameof(PopCommand), typeof(ICommand), typeof(PopButton),
                new());

        public static readonly DependencyProperty PopMarginProperty =
            DependencyProperty.Register(nameof(PopMargin), typeof(Thickness), typeof(PopButton), 
                new(new Thickness(0, 0, 0, 0)));

        public static readonly DependencyProperty ShowPinProperty =
            DependencyProperty.Register(nameof(ShowPin), typeof(bool), typeof(PopButton),
                new(false));

        public event PropertyChangedEventHandler PropertyChanged;

        public Brush ButtonBackground
        {
            get => (Brush)GetValue(ButtonBackgroundProperty);
            set => SetValue(ButtonBackgroundProperty, value);
        }

        public Brush ButtonBorder
        {
            get => (Brush)GetValue(ButtonBorderProperty);
            set => SetValue(ButtonBorderProperty, value);
        }

        public object ButtonContents
        {
            get => GetValue(ButtonContentsProperty);
            set => SetValue(ButtonContentsProperty, value);
        }

        public Thickness HeaderMargin
        {
            get => (Thickness)GetValue(HeaderMarginProperty);
            set => SetValue(HeaderMarginProperty, value);
        }

        public Style HeaderStyle
        {
            get => (Style)GetValue(HeaderStyleProperty);
            set { SetValue(HeaderStyleProperty, value); }
        }

        public string Heading
        {
            get => (string)GetValue(HeadingProperty);
            set => SetValue(HeadingProperty, value);
        }

        public bool IsPinned
        {
            get => (bool)GetValue(IsPinnedProperty);
            set => SetValue(IsPinnedProperty, value);
        }

        public bool IsVerticallyCentered
        {
            get => (bool)GetValue(IsVerticallyCenteredProperty);
            set => SetValue(IsVerticallyCenteredProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public PlacementMode Placement
        {
            get => (PlacementMode)GetValue(PlacementProperty);
            set => SetValue(PlacementProperty, value);
        }

        public ICommand PopCommand
        {
            get => (ICommand)GetValue(PopCommandProperty);
            set => SetValue(PopCommandProperty, value);
        }

        public Thickness PopMargin
        {
            get => (Thickness)GetValue(PopMarginProperty);
            set => SetValue(PopMarginProperty, value);
        }

        public bool ShowPin
        {
            get => (bool)GetValue(ShowPinProperty);
            set => SetValue(ShowPinProperty, value);
        }

        /// <summary>
        /// A plain property rather than a dependency property, so changes are reported through
        /// PropertyChanged. Equal values return early and raise nothing.
        /// </summary>
        public double VerticalOffset
        {
            get => verticalOffset;
            set
            {
                if (verticalOffset == value)
                    return;

                verticalOffset = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VerticalOffset)));
            }
        }

        /// <summary>
        /// Closes the popup and clears IsVisible. Calling it while the popup is closed just writes
        /// false again.
        /// </summary>
        public void Hide()
        {
            IsVisible = false;
            popup.IsOpen = false;
        }

        /// <summary>
        /// WPF calls this when the template is applied, which must happen before PopCommand or Hide
        /// is used.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            popup = (Popup)Template.FindName("Pop", this);
        }

        /// <summary>
        /// Hides even when the popup is already closed, unlike OKButton_Click, which checks first.
        /// </summary>
        private void Button_Click(
            object sender,
            RoutedEventArgs e)
        {
            Hide();
        }

        private void Open_Button_PreviewMouseUp(
            object sender, 
            MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Toggles the popup and copies the new state into IsVisible. A closed popup opens and sets
        /// IsVisible to true, and a second call closes it and sets IsVisible to false.
        /// </summary>
        private void Pop()
        {
            popup.IsOpen = !popup.IsOpen;
            IsVisible = popup.IsOpen;
        }

        private void Pop_LostFocus(
            object sender,
            RoutedEventArgs e)
        {
        }

        private void Pop_Opened(
            object sender, 
            EventArgs e)
        {
            // If the template has no Grid named "PopWindow", g is null and the next line throws.
            var g = (Grid)Template.FindName("PopWindow", this);

            // When centered, the offset is the grid's measured height divided by -2.5, so a
            // 250-pixel grid gives -100. When not centered, it is 0.
            VerticalOffset = IsVerticallyCentered ? g.ActualHeight / -2.5 : 0;
        }

        private void UserControl_PreviewKeyDown(
            object sender,
            KeyEventArgs e)
        {
            // Only Enter, and only while the popup is open, hides it. e.Handled is left false, so
            // the key keeps routing to other handlers.
            if (e.Key == Key.Enter)
            {
                if (popup.IsOpen)
                {
                    Hide();
                }
            }
        }

        private void OKButton_Click(
            object sender,
            RoutedEventArgs e)
        {
            if (popup.IsOpen)
            {
                Hide();
            }
        }
    }
}
