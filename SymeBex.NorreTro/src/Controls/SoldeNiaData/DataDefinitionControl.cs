using SymeBex.Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DD = System.Windows.Controls.DataGrid;
using Grid = System.Windows.Controls.Grid;

namespace SymeBex.NorreTro.Controls.SoldeNiaData
{
    /// <summary>
    /// Interaction logic for DataDefinitionControl.xaml
    /// </summary>
    public partial class DataDefinitionControl : UserControl
    {
        private NmeaDefinition selectedDefintion;

        /// <summary>
        /// Value types offered for a field definition, exposed as a read-only list for binding.
        /// </summary>
        public List<Type> Types { get; } = new List<Type> { typeof(int), typeof(double), typeof(DateTime), typeof(TimeSpan), typeof(string) };

        public DataDefinitionControl()
        { InitializeComponent(); }

        /// <summary>
        /// Scrolls by the raw wheel delta. One notch up (delta 120) moves the view 120 units up.
        /// Marking the event handled keeps inner controls from also consuming the wheel.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer sv = (ScrollViewer)sender;
            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// The TextBox does not accept keys other than letters, digits and hyphens. Space types text
        /// without raising PreviewTextInput, so it is blocked here.
        /// </summary>
        /// <param name="sender">The object the event applies to</param>
        /// <param name="e">The key event data</param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space && !Regex.IsMatch(e.Key.ToString(), "[^0-9^A-Z^a-z^\\-]")) { }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The TextBox does not accept text other than letters, digits and hyphens
        /// </summary>
        /// <param name="sender">The object the event applies to</param>
        /// <param name="e">The text composition event data</param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Input is rejected if any character falls outside the class. For example, "a b" is
            // blocked because of the space.
            Regex regex = new Regex("[^0-9A-Za-z\\-]");
            MatchCollection matches = regex.Matches(e.Text);
            if (matches.Count > 0)
            {
                e.Handled = true;
            }
        }
    }
}
