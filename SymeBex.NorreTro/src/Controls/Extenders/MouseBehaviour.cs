using System.Windows;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls.Extenders
{
    /// <summary>
    /// Class MouseBehaviour.
    /// Implements the <see cref="System.Windows.DependencyObject" />
    /// </summary>
    /// <seealso cref="System.Windows.DependencyObject" />
    public class MouseBehaviour : DependencyObject
    {
        /// <summary>
        /// Setting the command hooks PreviewMouseDown. The command therefore runs while the event
        /// tunnels, before child controls handle the press.
        /// </summary>
        public static readonly DependencyProperty MouseDownCommandProperty =
            DependencyProperty.RegisterAttached(
                "MouseDownCommand",
                typeof(ICommand),
                typeof(MouseBehaviour),
                new FrameworkPropertyMetadata(MouseDownCommandChanged));

        /// <summary>
        /// The mouse up command parameter property
        /// </summary>
        public static readonly DependencyProperty MouseUpCommandParameterProperty =
                             DependencyProperty.RegisterAttached(
                "MouseUpCommandParameter",
                typeof(object),
                typeof(MouseBehaviour),
                new PropertyMetadata(null));

        /// <summary>
        /// The mouse up command property
        /// </summary>
        public static readonly DependencyProperty MouseUpCommandProperty =
            DependencyProperty.RegisterAttached("MouseUpCommand", typeof(ICommand), typeof(MouseBehaviour), new
            FrameworkPropertyMetadata(MouseUpCommandChanged));

        /// <summary>
        /// Gets the mouse down command.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>ICommand.</returns>
        public static ICommand GetMouseDownCommand(UIElement element)
        {
            // A null element gives a null command rather than an exception.
            return element?.GetValue(MouseDownCommandProperty) as ICommand;
        }

        /// <summary>
        /// Gets the mouse up command.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>ICommand.</returns>
        public static ICommand GetMouseUpCommand(UIElement element)
        {
            // A null element gives null.
            return element?.GetValue(MouseUpCommandProperty) as ICommand;
        }

        /// <summary>
        /// Gets the mouse up command parameter.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.Object.</returns>
        public static object GetMouseUpCommandParameter(UIElement element)
        {
            // Null when no parameter is attached or the element is null.
            return element?.GetValue(MouseUpCommandParameterProperty);
        }

        /// <summary>
        /// Sets the mouse down command.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetMouseDownCommand(UIElement element, ICommand value)
        {
            // The element must not be null.
            element.SetValue(MouseDownCommandProperty, value);
        }

        /// <summary>
        /// Sets the mouse up command.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetMouseUpCommand(UIElement element, ICommand value)
        {
            // The element must not be null.
            element.SetValue(MouseUpCommandProperty, value);
        }

        /// <summary>
        /// Sets the mouse up command parameter.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetMouseUpCommandParameter(UIElement element, object value)
        {
            // Read by the mouse-up handler only. The mouse-down command never receives it.
            element.SetValue(MouseUpCommandParameterProperty, value);
        }

        /// <summary>
        /// Element_s the mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        private static void Element_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A sender that is not a UIElement yields null, so no command is found and nothing
            // runs.
            UIElement element = sender as UIElement;
            // The down command always receives a fresh object rather than an attached parameter.
            object commandParameter = new object();
            GetMouseDownCommand(element)?.Execute(commandParameter);
        }

        /// <summary>
        /// Element_s the mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        private static void Element_MouseUp(object sender, MouseButtonEventArgs e)
        {
            UIElement element = sender as UIElement;
            // Null unless MouseUpCommandParameter was set on this element.
            object commandParameter = element.GetValue(MouseUpCommandParameterProperty);
            GetMouseUpCommand(element)?.Execute(commandParameter);
        }

        /// <summary>
        /// Mouses the down command changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void MouseDownCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            // The handler looks up the command when the event fires, so rebinding the command
            // needs no new subscription: the handler is taken off before it is added, so it runs
            // once per press.
            element.PreviewMouseDown -= Element_MouseDown;
            element.PreviewMouseDown += Element_MouseDown;
        }

        /// <summary>
        /// Mouses the up command changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void MouseUpCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            // The command is looked up at event time, as with mouse down.
            element.PreviewMouseUp -= Element_MouseUp;
            element.PreviewMouseUp += Element_MouseUp;
        }
    }
}
