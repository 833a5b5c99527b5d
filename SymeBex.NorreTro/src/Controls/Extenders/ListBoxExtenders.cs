/*
 * Provides an attached AutoScrollToEnd flag for list boxes. When it turns true, a handler is
 * subscribed to the change notifications of the items' source collection and stored on the list
 * box in a private attached property. When it turns false, that stored handler is read back and
 * unsubscribed. On each collection change the handler makes the last item current and scrolls it
 * into view, so a growing list keeps showing its newest entry.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.Extenders
{
    /// <summary>
    /// Class ListBoxExtenders.
    /// Implements the <see cref="System.Windows.DependencyObject" />
    /// </summary>
    /// <seealso cref="System.Windows.DependencyObject" />
    public class ListBoxExtenders : DependencyObject
    {
        /// <summary>
        /// The automatic scroll to end property
        /// </summary>
        public static readonly DependencyProperty AutoScrollToEndProperty =
                                DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(ListBoxExtenders),
                                new UIPropertyMetadata(false, OnAutoScrollToEndChanged));

        /// <summary>
        /// The handler added for a list box, kept on it so that turning AutoScrollToEnd off removes
        /// that same handler.
        /// </summary>
        private static readonly DependencyProperty AutoScrollToEndHandlerProperty =
                                DependencyProperty.RegisterAttached("AutoScrollToEndHandler", typeof(NotifyCollectionChangedEventHandler), typeof(ListBoxExtenders));

        /// <summary>
        /// Reads the flag as set in XAML or by SetAutoScrollToEnd; it is false until set.
        /// </summary>
        public static bool GetAutoScrollToEnd(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollToEndProperty);
        }

        /// <summary>
        /// Runs on every change of the flag. A new handler is built each time, but it is only
        /// subscribed when the new value is true.
        /// </summary>
        public static void OnAutoScrollToEndChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListBox listBox = s as ListBox;
            ItemCollection listBoxItems = listBox.Items;
            INotifyCollectionChanged collectionView = listBoxItems.SourceCollection as INotifyCollectionChanged;
            NotifyCollectionChangedEventHandler autoScrollToEndHandler = new NotifyCollectionChangedEventHandler(delegate (object s1, NotifyCollectionChangedEventArgs e1)
            {
                // Guards the empty case: after a Clear, Count is 0 and nothing is moved. With 3
                // items, index 2 is the one scrolled to.
                if (listBox.Items.Count > 0)
                {
                    object last = listBox.Items[listBox.Items.Count - 1];
                    listBoxItems.MoveCurrentTo(last);
                    listBox.ScrollIntoView(last);
                }
            });

            if ((bool)e.NewValue)
            {
                collectionView.CollectionChanged += autoScrollToEndHandler;
                listBox.SetValue(AutoScrollToEndHandlerProperty, autoScrollToEndHandler);
            }
            else
            {
                collectionView.CollectionChanged -= (NotifyCollectionChangedEventHandler)listBox.GetValue(AutoScrollToEndHandlerProperty);
            }
        }

        public static void SetAutoScrollToEnd(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollToEndProperty, value);
        }
    }
}
