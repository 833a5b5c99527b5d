/*
 * Picks an NTP server host name from a dictionary keyed by region, then by server key; the values
 * carry that dictionary, the region and an optional key fragment.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;

namespace SymeBex.NorreTro.Converters
{
    public class NTPServerLookup : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var region = (string)value[1];
            var secondKey = (string)value[2];
            // With no fragment, the region's first entry in enumeration order supplies the host.
            if (secondKey == null)
            {
                return ((Dictionary<string, Dictionary<string, Uri>>)value[0])[region].First().Value.Host;
            }
            // Otherwise the first entry whose key contains the fragment wins (case-sensitive);
            // First throws when none matches.
            return (from d in ((Dictionary<string, Dictionary<string, Uri>>)value[0])[region]
                    where d.Key.Contains(secondKey)
                    select d.Value.Host).First();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
