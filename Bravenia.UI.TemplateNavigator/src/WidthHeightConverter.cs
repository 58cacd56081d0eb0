/*
 * Converts a width into the height of a 16:9 box for one-way bindings; ConvertBack returns null.
 */
using System;
using System.Windows.Data;

namespace Bravenia.UI.TemplateNavigator
{
    [ValueConversion(typeof(Double), typeof(Double))]
    public class WidthHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes directly, so the bound value must be a double; for example, 252 gives
            // 141.75.
            double width = (double)value;
            return width * 9 / 16;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
