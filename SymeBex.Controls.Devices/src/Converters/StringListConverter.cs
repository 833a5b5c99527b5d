namespace SymeBex.Controls.Devices.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    #endregion

    /// <summary>
    /// Gathers a MultiBinding's values, in order, into the List&lt;string&gt; that ProcessVM's
    /// ProcessCommandArgs and ConfirmCommand take as their parameter.
    /// </summary>
    public class StringListConverter : IMultiValueConverter
    {
        #region Methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Select(v => v == null ? "" : v.ToString()).ToList();
        }

        /// <summary>
        /// One-way only; binding back from the view throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
