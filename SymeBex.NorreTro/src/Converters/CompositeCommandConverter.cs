/*
 * Combines every ICommand among the bound values into one composite command, with an integer index
 * from the converter parameter; values that are not commands are dropped.
 */
using SoldeNia.Core.Desktop.Resources.Converters;
using SoldeNia.Core.Models;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace SymeBex.NorreTro.Converters
{
    public class CompositeCommandConverter : MarkupMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays -1 when the parameter is missing or is not an integer.
            int index = -1;
            string paramString = parameter?.ToString() ?? string.Empty;
            if (int.TryParse(paramString, out var conv))
            {
                index = conv;
            }

            var commands = values?.OfType<ICommand>().ToList();
            if (commands?.Any() ?? false)
            {
                // An index equal to the count passes; with 3 commands, 3 is accepted and 4 throws.
                if (index > commands.Count)
                {
                    throw new Exception("Index cannot exceed number of commands given.");
                }
                return new SoldeNia.Core.Desktop.Models.CompositeCommand(commands, index);
            }
            // DoNothing leaves the target property's current value unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
