/*
 * Defines a back and forward button bar whose look and actions are set through twelve dependency
 * properties, six for each button: content text, enabled state, style, visibility, command and
 * command parameter. The identifier fields are declared without initializers, and all twelve are
 * registered in the static constructor. The runtime runs that constructor before any instance is
 * created, so the wrappers and the markup loaded by the instance constructor find every identifier
 * registered. Each CLR property only forwards to GetValue or SetValue with the matching
 * identifier, so bindings and direct assignments write to the same store.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls.TransitionerSlide
{
    /// <summary>
    /// Interaction logic for TransitionButtonBarCustom.xaml
    /// </summary>
    public partial class TransitionButtonBarCustom : UserControl
    {
        /// <summary>
        /// By the time this runs, the static constructor has already registered every property.
        /// </summary>
        public TransitionButtonBarCustom()
        {
            // Loads the declared content. Values set on this element by a parent are applied on
            // top of the registered defaults.
            InitializeComponent();
        }

        /// <summary>
        /// The back Button content
        /// </summary>
        public static readonly DependencyProperty BackButtonContentProperty;

        /// <summary>
        /// The back button state
        /// </summary>
        public static readonly DependencyProperty BackButtonIsEnabledProperty;

        /// <summary>
        /// The back button style
        /// </summary>
        public static readonly DependencyProperty BackButtonStyleProperty;

        /// <summary>
        /// The back button visibility
        /// </summary>
        public static readonly DependencyProperty BackButtonVisibilityProperty;

        /// <summary>
        /// The back command parameter
        /// </summary>
        public static readonly DependencyProperty BackCmdParameterProperty;

        /// <summary>
        /// The back command
        /// </summary>
        public static readonly DependencyProperty BackCmdProperty;

        /// <summary>
        /// The forward button content
        /// </summary>
        public static readonly DependencyProperty ForwardButtonContentProperty;

        /// <summary>
        /// The forward button state
        /// </summary>
        public static readonly DependencyProperty ForwardButtonIsEnabledProperty;

        /// <summary>
        /// The forward button style
        /// </summary>
        public static readonly DependencyProperty ForwardButtonStyleProperty;

        /// <summary>
        /// The forward button visibility
        /// </summary>
        public static readonly DependencyProperty ForwardButtonVisibilityProperty;

        /// <summary>
        /// The forward command parameter
        /// </summary>
        public static readonly DependencyProperty ForwardCmdParameterProperty;

        /// <summary>
        /// The forward command
        /// </summary>
        public static readonly DependencyProperty ForwardCmdProperty;

        /// <summary>
        /// Text of the back button; with nothing set it reads as the label registered in the static
        /// constructor.
        /// </summary>
        public string BackButtonContent
        {
            get => (string)GetValue(TransitionButtonBarCustom.BackButtonContentProperty);
            set => this.SetValue(TransitionButtonBarCustom.BackButtonContentProperty, value);
        }

        /// <summary>
        /// Back button enabled state; true unless set otherwise.
        /// </summary>
        public bool BackButtonIsEnabled
        {
            get
            {
                return (bool)GetValue(TransitionButtonBarCustom.BackButtonIsEnabledProperty);
            }
            set
            {
                this.SetValue(TransitionButtonBarCustom.BackButtonIsEnabledProperty, value);
            }
        }

        /// <summary>
        /// Back button style. It is null by default, so a null from the getter means no style has
        /// been assigned.
        /// </summary>
        public Style BackButtonStyle
        {
            get
            {
                return (Style)GetValue(TransitionButtonBarCustom.BackButtonStyleProperty);
            }
            set
            {
                this.SetValue(TransitionButtonBarCustom.BackButtonStyleProperty, value);
            }
        }

        /// <summary>
        /// Back button visibility as a Visibility enum value; Visible by default.
        /// </summary>
        public Visibility BackButtonVisibility
        {
            get => (Visibility)GetValue(TransitionButtonBarCustom.BackButtonVisibilityProperty);
            set => this.SetValue(TransitionButtonBarCustom.BackButtonVisibilityProperty, value);
        }

        /// <summary>
        /// Command for the back button. It has no default, so the getter returns null until one is
        /// set, and the cast to ICommand accepts null.
        /// </summary>
        public ICommand BackCmd
        {
            get => (ICommand)GetValue(TransitionButtonBarCustom.BackCmdProperty);
            set => this.SetValue(TransitionButtonBarCustom.BackCmdProperty, value);
        }

        /// <summary>
        /// Value handed along with BackCmd. It is stored as object, so any value, including null,
        /// is returned without a cast.
        /// </summary>
        public object BackCmdParameter
        {
            get => GetValue(TransitionButtonBarCustom.BackCmdParameterProperty);
            set => this.SetValue(TransitionButtonBarCustom.BackCmdParameterProperty, value);
        }

        /// <summary>
        /// Forward counterpart of BackButtonContent, with its own default label.
        /// </summary>
        public string ForwardButtonContent
        {
            get => (string)GetValue(TransitionButtonBarCustom.ForwardButtonContentProperty);
            set => this.SetValue(TransitionButtonBarCustom.ForwardButtonContentProperty, value);
        }

        /// <summary>
        /// Forward button enabled state; like the back one, true until set.
        /// </summary>
        public bool ForwardButtonIsEnabled
        {
            get
            {
                return (bool)GetValue(TransitionButtonBarCustom.ForwardButtonIsEnabledProperty);
            }
            set
            {
                this.SetValue(TransitionButtonBarCustom.ForwardButtonIsEnabledProperty, value);
            }
        }

        /// <summary>
        /// Forward button style; null until assigned, as with the back style.
        /// </summary>
        public Style ForwardButtonStyle
        {
            get
            {
                return (Style)GetValue(TransitionButtonBarCustom.ForwardButtonStyleProperty);
            }
            set
            {
                this.SetValue(TransitionButtonBarCustom.ForwardButtonStyleProperty, value);
            }
        }

        /// <summary>
        /// Forward button visibility; Visible by default.
        /// </summary>
        public Visibility ForwardButtonVisibility
        {
            get => (Visibility)GetValue(TransitionButtonBarCustom.ForwardButtonVisibilityProperty);
            set => this.SetValue(TransitionButtonBarCustom.ForwardButtonVisibilityProperty, value);
        }

        /// <summary>
        /// Command for the forward button; null until set.
        /// </summary>
        public ICommand ForwardCmd
        {
            get => (ICommand)GetValue(TransitionButtonBarCustom.ForwardCmdProperty);
            set => this.SetValue(TransitionButtonBarCustom.ForwardCmdProperty, value);
        }

        /// <summary>
        /// Value paired with ForwardCmd; any object, including null.
        /// </summary>
        public object ForwardCmdParameter
        {
            get => GetValue(TransitionButtonBarCustom.ForwardCmdParameterProperty);
            set => this.SetValue(TransitionButtonBarCustom.ForwardCmdParameterProperty, value);
        }

        /// <summary>
        /// Registers all twelve identifiers. A static constructor runs only once per application
        /// domain, and Register throws if the same name is registered again for this owner type.
        /// </summary>
        static TransitionButtonBarCustom()
        {
            #region Dependency Properties

            // Default back label for when no content is set.
            BackButtonContentProperty =
                    DependencyProperty.Register("BackButtonContent", typeof(string),
                    typeof(TransitionButtonBarCustom), new PropertyMetadata("< Back"));

            // Both enabled flags start as true, so neither button begins disabled through this
            // property.
            BackButtonIsEnabledProperty =
                    DependencyProperty.Register("BackButtonIsEnabled", typeof(bool),
                    typeof(TransitionButtonBarCustom), new PropertyMetadata(true));

            // A null default leaves the back style unset until a caller supplies one.
            BackButtonStyleProperty =
                DependencyProperty.Register("BackButtonStyle", typeof(Style),
                typeof(TransitionButtonBarCustom), new PropertyMetadata(null));

            BackButtonVisibilityProperty =
                    DependencyProperty.Register("BackButtonVisibility", typeof(Visibility),
                    typeof(TransitionButtonBarCustom), new PropertyMetadata(Visibility.Visible));

            // An empty PropertyMetadata supplies no explicit default, so this object-typed
            // property reads as null until it is set.
            BackCmdParameterProperty =
                DependencyProperty.Register("BackCmdParameter", typeof(object),
                typeof(TransitionButtonBarCustom), new PropertyMetadata());

            // Same empty metadata, so BackCmd reads as null until a command is assigned.
            BackCmdProperty =
                DependencyProperty.Register("BackCmd", typeof(ICommand),
                typeof(TransitionButtonBarCustom), new PropertyMetadata());

            // Default forward label for when no content is set.
            ForwardButtonContentProperty =
                DependencyProperty.Register("ForwardButtonContent", typeof(string),
                typeof(TransitionButtonBarCustom), new PropertyMetadata("Next >"));

            ForwardButtonIsEnabledProperty =
                    DependencyProperty.Register("ForwardButtonIsEnabled", typeof(bool),
                    typeof(TransitionButtonBarCustom), new PropertyMetadata(true));

            ForwardButtonStyleProperty =
                DependencyProperty.Register("ForwardButtonStyle", typeof(Style),
                typeof(TransitionButtonBarCustom), new PropertyMetadata(null));

            ForwardButtonVisibilityProperty =
                    DependencyProperty.Register("ForwardButtonVisibility", typeof(Visibility),
                    typeof(TransitionButtonBarCustom), new PropertyMetadata(Visibility.Visible));

            // The forward parameter and command use empty metadata too, so both read as null until
            // set.
            ForwardCmdParameterProperty =
                    DependencyProperty.Register("ForwardCmdParameter", typeof(object),
                    typeof(TransitionButtonBarCustom), new PropertyMetadata());

            ForwardCmdProperty =
                DependencyProperty.Register("ForwardCmd", typeof(ICommand),
                typeof(TransitionButtonBarCustom), new PropertyMetadata());

            #endregion Dependency Properties
        }
    }
}
