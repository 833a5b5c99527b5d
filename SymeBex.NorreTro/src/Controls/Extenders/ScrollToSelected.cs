using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.Extenders
{
    /// <summary>
    /// Class ScrollToSelected.
    /// Implements the <see cref="System.Windows.DependencyObject" />
    /// </summary>
    /// <seealso cref="System.Windows.DependencyObject" />
    public class ScrollToSelected : DependencyObject
    {
        /// <summary>
        /// The automatic scroll property
        /// </summary>
        public static readonly DependencyProperty AutoScrollProperty =
                 DependencyProperty.RegisterAttached("AutoScroll",
               typeof(bool),
               typeof(ScrollToSelected), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets the automatic scroll.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if automatic scrolling is set, <c>false</c> otherwise.</returns>
        public static bool GetAutoScroll(DependencyObject obj)
        {
            // The attached property is registered as "AutoScroll", so XAML uses that name through
            // GetAutoScroll and SetAutoScroll, not the field name.
            return (bool)obj.GetValue(AutoScrollProperty);
        }

        /// <summary>
        /// Sets the automatic scroll.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetAutoScroll(DependencyObject obj, bool value)
        {
            // The value is stored, but the scrolling hook is attached on any change, whatever the
            // value.
            obj.SetValue(AutoScrollProperty, value);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ListBox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private static void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as ListBox).ScrollIntoView((sender as ListBox).SelectedItem);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // After this, every selection change scrolls the selected item into view. The handler is
            // taken off before it is added, so it runs once per change.
            ListBox lb = d as ListBox;
            lb.SelectionChanged -= ListBox_SelectionChanged;
            lb.SelectionChanged += ListBox_SelectionChanged;
        }
    }
}
