/*
 * Adds an attached bool, named AutoScroll in XAML, that moves a ScrollViewer to its end at the
 * moment the value changes to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls.Extenders
{
    public class ScrollToBottom : DependencyObject
    {
        public static readonly DependencyProperty ScrollToBottomProperty =
            DependencyProperty.RegisterAttached("AutoScroll",
            typeof(bool), typeof(ScrollToBottom),
            new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged)));

        public static bool GetAutoScroll(DependencyObject obj)
        {
            return (bool)obj.GetValue(ScrollToBottomProperty);
        }
        public static void SetAutoScroll(DependencyObject obj, bool value)
        {
            obj.SetValue(ScrollToBottomProperty, value);
        }

        private static void OnPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ScrollViewer scroller = d as ScrollViewer;
            if (scroller != null)
            {
                // Only a change to true scrolls, and content added later is not followed; the
                // value must go false and back to true to scroll again. Targets that are not a
                // ScrollViewer are ignored.
                if ((bool)e.NewValue)
                {
                    scroller.ScrollToBottom();
                }

            }
        }
    }
}
