/*
 * Fits an element within a maximum height for a multi-binding, using the aspect ratio chosen by
 * WideMenu.Instance.Is16_9. Height is derived from the source width. If that height exceeds the
 * maximum, the height is capped and the width is derived from it instead. The parameter "0"
 * returns the width and "1" returns the height.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Bravenia.UI;
using Bravenia.UI.UpdateLibrary;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// 表示サイズを、画像比率と描画可能領域から決めます。
    /// </summary>
    class HeightWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            const bool Ratio16x9 = true;

            // Both values must be boxed doubles, or the casts throw.
            double dSourceWidth = (double)values[0];
            double dMaxHeight = (double)values[1];
            double dHeight = 0;
            double dWidth = 0;

            string param = parameter as string;
            if (param != null)
            {
                bool b16x9 = WideMenu.Instance.Is16_9;
                if (!b16x9)
                {
                    // Wide mode scales the width by 16/9, otherwise by 4/3; for example, width 90
                    // gives height 160 in wide mode.
                    dHeight = dSourceWidth * 4 / 3;
                }
                else if (b16x9 == Ratio16x9)
                {
                    dHeight = dSourceWidth * 16 / 9;
                }

                if (dHeight <= dMaxHeight)
                {
                    if ("0" == param)
                    {
                        return dSourceWidth;
                    }
                    else if ("1" == param)
                    {
                        return dHeight;
                    }
                }
                else
                {
                    if (!b16x9)
                    {
                        // Width is scaled back from the capped height; for example, a maximum of
                        // 144 in wide mode gives width 81 and height 144.
                        dWidth = dMaxHeight * 3 / 4;
                    }
                    else if (b16x9 == Ratio16x9)
                    {
                        dWidth = dMaxHeight * 9 / 16;
                    }
                    if ("0" == param)
                    {
                        return dWidth;
                    }
                    else if ("1" == param)
                    {
                        return dMaxHeight;
                    }
                }
            }
            // A null or unrecognised parameter returns null.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
