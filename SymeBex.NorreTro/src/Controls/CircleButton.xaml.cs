/*
 * Adds four values to a standard button that a style can set or bind: the circle's diameter,
 * defaulting to 18, and an icon geometry drawn at a default size of 10 by 10. They exist only as
 * dependency properties, so templates and bindings read them directly and see each change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls
{
    public class CircleButton : Button
    {
        #region Public Fields

        public static readonly DependencyProperty EllipseDiameterProperty =
                    DependencyProperty.Register(nameof(EllipseDiameter), typeof(double), typeof(CircleButton), new PropertyMetadata(18.0));

        /// <summary>
        /// There is no default here, so the icon geometry stays null until it is set.
        /// </summary>
        public static readonly DependencyProperty IconDataProperty =
                    DependencyProperty.Register(nameof(IconData), typeof(Geometry), typeof(CircleButton));

        public static readonly DependencyProperty IconHeightProperty =
                    DependencyProperty.Register(nameof(IconHeight), typeof(double), typeof(CircleButton), new PropertyMetadata(10.0));

        public static readonly DependencyProperty IconWidthProperty =
                    DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(CircleButton), new PropertyMetadata(10.0));

        #endregion Public Fields

        #region Public Constructors

        public CircleButton()
        {
            // Makes WPF look up the default style keyed by CircleButton instead of the one for
            // Button; without it the control renders as a plain button.
            DefaultStyleKey = typeof(CircleButton);
        }

        #endregion Public Constructors

        #region Public Properties

        public double EllipseDiameter
        {
            get => (double)GetValue(EllipseDiameterProperty);
            set => SetValue(EllipseDiameterProperty, value);
        }

        public Geometry IconData
        {
            get => (Geometry)GetValue(IconDataProperty);
            set => SetValue(IconDataProperty, value);
        }

        public double IconHeight
        {
            get => (double)GetValue(IconHeightProperty);
            set => SetValue(IconHeightProperty, value);
        }

        public double IconWidth
        {
            get => (double)GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }

        #endregion Public Properties
    }
}
