/*
 * Wraps log text in a BBCode color tag. The color comes from the message type flags passed as the
 * converter parameter, looked up in a brush-per-type table with white as the fallback. Before
 * wrapping, the text is cleaned so it cannot break the tag: brackets become pipes and control
 * characters other than line feed are removed.
 */
using SymeBex.Messaging.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Text.RegularExpressions;

namespace SymeBex.NorreTro.Converters
{
    public class CommLogToBBCode : IValueConverter
    {
        /// <summary>
        /// Only these five types carry a color; any other flag set in the parameter adds nothing.
        /// </summary>
        readonly Dictionary<MessageTypes, Brush> statusColor = new Dictionary<MessageTypes, Brush>()
        {
            { MessageTypes.Error, Brushes.Red },
            { MessageTypes.Message,  Brushes.Yellow },
            { MessageTypes.Incoming, Brushes.Cyan },
            { MessageTypes.Command, Brushes.LimeGreen },
            { MessageTypes.Outgoing, Brushes.White },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed MessageTypes; null or another type throws here.
            MessageTypes messageType = (MessageTypes)parameter;
            var parsedString = ParseString(value as string);
            var brush = "White";
            // Values are visited in enum order and each match overwrites the previous one, so when
            // several colored flags are set, the one declared last in the enum decides the color.
            foreach (MessageTypes mType in System.Enum.GetValues(typeof(MessageTypes)))
            {
                //if we've got the type, and we have the given color, use it
                if (messageType.HasFlag(mType) && statusColor.ContainsKey(mType))
                {
                    // ToString on a solid color brush gives its color as hex text, for example
                    // #FFFF0000 for Red, which goes straight into the tag.
                    brush = statusColor[mType].ToString();
                }
            }
            return $"[color={brush}]{parsedString}[/color]";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private string ParseString(string unparsed)
        {
            if (unparsed == null)
            {
                return "";
            }

            // Each run of square brackets collapses into one pipe, so "[a]]b" becomes "|a|b" and
            // the text can never open or close a BBCode tag.
            string parsed = unparsed;
            //parse brackets
            parsed = Regex.Replace(parsed, @"[\[\]]+", "|");
            //remove control characters, keeping line feeds
            parsed = Regex.Replace(parsed, @"[\u0000-\u0009]+", "");
            // Carriage return falls in this range, so "a\r\nb" ends as "a\nb"; tab was removed by
            // the previous range.
            parsed = Regex.Replace(parsed, @"[\u000B-\u001F]+", "");
            return parsed;
        }
    }
}
