using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Security.Principal;

namespace PbResource
{
    /// <summary>
    /// This class implements methods to get image source.
    /// </summary>
    public class ImageLoader
    {
        /// <summary>
        /// Gets the bitmap source by its name.
        /// </summary>
        /// <param name="fileName">The name of the resource</param>
        /// <returns sname="Windows.Media.Imaging.BitmapSource">The image source</returns>
        public BitmapSource GetSource(string fileName)
        {
            System.Uri uri;
            try
            {
                // fileName is appended as is, so it may carry a subfolder below Images in the
                // PbResource assembly.
                uri = new Uri(@"pack://Application:,,,/PbResource;component/Images/" + fileName, UriKind.RelativeOrAbsolute);
                return new BitmapImage(uri);
            }
            catch (IOException)
            {
                // Only IOException maps to null; other exceptions reach the caller.
                return null;
            }
        }

        /// <summary>
        /// Returns yourself instance.
        /// </summary>
        public ImageLoader GetImageLoader
        {
            // Returning this lets XAML bind to the loader itself and pass it as the converter's
            // value.
            get { return this; }
        }
    }

    /// <summary>
    /// This class implements converter interface which includes the methods to get image source.
    /// </summary>
    public class ImageLoaderConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string fileName = parameter as string;
            // value must be an ImageLoader, or the cast throws. The image name comes from the
            // converter parameter, and a null parameter throws ArgumentException.
            ImageLoader loader = (ImageLoader)value;
            if (fileName != null)
            {
                return loader.GetSource(fileName);
            }
            else
            {
                throw new ArgumentException("parameter not a Image");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
