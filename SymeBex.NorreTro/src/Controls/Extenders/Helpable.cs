/*
 * Attaches a help key to a Control or UniformGrid. On each mouse entry it passes that key to the
 * element's DataContext if the DataContext implements IHelpService, and otherwise writes the key
 * to the console. Setting the key hooks MouseEnter once, and the key is read afresh at every
 * entry, so later changes take effect without rehooking.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SymeBex.NorreTro.Controls.Extenders
{
    public class Helpable : DependencyObject
    {
        public static readonly DependencyProperty HelpKeyProperty =
            DependencyProperty.RegisterAttached(
                "HelpKey",
                typeof(string),
                typeof(Helpable),
                new PropertyMetadata(string.Empty, OnHelpChanged));

        public static string GetHelpKey(DependencyObject d)
        {
            return (string)d.GetValue(HelpKeyProperty);
        }

        public static void SetHelpKey(DependencyObject d, string value)
        {
            d.SetValue(HelpKeyProperty, value);
        }

        private static void OnHelpChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Control dControl = d as Control;
            if (dControl != null)
            {
                // The handler is taken off before it is added, so however often the key changes,
                // one mouse entry calls GetHelp once.
                dControl.MouseEnter -= Helpable_MouseEnter;
                dControl.MouseEnter += Helpable_MouseEnter;
            }
            else
            {
                // UniformGrid is a Panel, not a Control, so it needs its own branch; any other
                // element type keeps its key but gets no handler.
                UniformGrid grid = d as UniformGrid;
                if (grid != null)
                {
                    grid.MouseEnter -= Helpable_MouseEnter;
                    grid.MouseEnter += Helpable_MouseEnter;
                }
            }

        }

        static void Helpable_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Messaging.Interfaces.IHelpService dataContext;
            try
            {
                // For a UniformGrid sender the as-cast gives null and reading DataContext throws,
                // which the catch turns into the UniformGrid path.
                dataContext = (sender as Control).DataContext as Messaging.Interfaces.IHelpService;
            }
            catch
            {
                dataContext = (sender as UniformGrid).DataContext as Messaging.Interfaces.IHelpService;
            }
            if (dataContext != null)
            {
                dataContext.GetHelp(GetHelpKey(sender as DependencyObject));
            }
            else
            {
                Console.WriteLine("HelpService is null: " + GetHelpKey(sender as DependencyObject));
            }
        }
    }
}
