/*
 * Keeps a bound IList in step with a ListBox's selection through an attached property. Setting the
 * property on a ListBox subscribes a SelectionChanged handler. Each selection change then removes
 * deselected items from the list and appends newly selected ones. The list is read again on every
 * event, so assigning a new list redirects later changes, but items already selected are not
 * copied into it.
 */
using System.Collections;

using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Behaviors {
    public static class ListBoxSelectedItemsBehavior {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached(
                "SelectedItems",
                typeof(IList),
                typeof(ListBoxSelectedItemsBehavior),
                new PropertyMetadata(null, OnSelectedItemsChanged));

        public static void SetSelectedItems(DependencyObject element, IList value)
            => element.SetValue(SelectedItemsProperty, value);

        public static IList? GetSelectedItems(DependencyObject element)
            => (IList?)element.GetValue(SelectedItemsProperty);

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ListBox? listBox = d as ListBox;
            if (listBox == null) return;

            // Detaching first leaves one subscription when the property is reassigned; otherwise
            // each change would be applied once per assignment.
            listBox.SelectionChanged -= ListBox_SelectionChanged;
            listBox.SelectionChanged += ListBox_SelectionChanged;
        }

        private static void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            ListBox listBox = (ListBox)sender;
            IList? selectedItems = GetSelectedItems(listBox);

            // After the property is cleared the handler stays attached but does nothing.
            if (selectedItems == null) return;

            // Only this event's delta is applied; the list is never cleared or rebuilt.
            foreach (object item in e.RemovedItems)
                selectedItems.Remove(item);

            foreach (object item in e.AddedItems)
                selectedItems.Add(item);
        }
    }
}
