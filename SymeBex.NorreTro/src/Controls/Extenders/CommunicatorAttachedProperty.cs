using System.Windows;
using SymeBex.Communicators.Interfaces;

namespace SymeBex.NorreTro.Controls.Extenders
{
    /// <summary>
    /// Class CommunicatorAttachedProperty.
    /// Implements the <see cref="System.Windows.DependencyObject" />
    /// </summary>
    /// <seealso cref="System.Windows.DependencyObject" />
    public class CommunicatorAttachedProperty : DependencyObject
    {
        /// <summary>
        /// The communicator property
        /// </summary>
        public static readonly DependencyProperty CommunicatorProperty = DependencyProperty.RegisterAttached("Communicator", typeof(ICommunicator), typeof(CommunicatorAttachedProperty));

        /// <summary>
        /// Gets the communicator property.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>ICommunicator.</returns>
        public static ICommunicator GetCommunicatorProperty(UIElement element)
        {
            // Returns null when no communicator is attached. The element itself must not be null.
            return element.GetValue(CommunicatorProperty) as ICommunicator;
        }

        /// <summary>
        /// Sets the communicator property.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetCommunicatorProperty(UIElement element, ICommunicator value)
        {
            // The element must not be null.
            element.SetValue(CommunicatorProperty, value);
        }
    }
}
