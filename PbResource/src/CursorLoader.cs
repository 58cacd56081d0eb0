using System;
using System.IO;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Resources;
using System.Reflection;
using System.Windows.Threading;
using System.Security.Principal;
using System.Windows;

namespace PbResource
{
    /// <summary>
    /// This class implements methods to get cursors.
    /// </summary>
    public class CursorLoader
    {
        /// <summary>
        /// Gets the cursor by its name.
        /// </summary>
        /// <param name="fileName">The name of the resource</param>
        /// <returns sname="System.Windows.Input.Cursor">The Cursor</returns>
        public Cursor GetSource(string fileName)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            //パス指定
            string resource = "PbResource.Cursor." + fileName;

            try
            {
                Stream st = myAssembly.GetManifestResourceStream(resource);
                if (st == null)
                {
                    return null;
                }
                Cursor c = new Cursor(st);
                // The stream is closed as soon as the Cursor is built, so the Cursor must not read
                // from it later.
                st.Close();
                st.Dispose();
                return c;
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the resource into a MemoryStream positioned at 0. The caller owns and disposes
        /// it, and the resource stream is already closed. A name with no resource gives null.
        /// </summary>
        public Stream GetCursorStream(string fileName)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            //パス指定
            string resource = "PbResource.Cursor." + fileName;

            Stream st = myAssembly.GetManifestResourceStream(resource);
            if (st == null)
            {
                return null;
            }
            
            byte[] image_buffer = new byte[st.Length];
            st.Read(image_buffer,0,Convert.ToInt32(st.Length));
            MemoryStream ms = new MemoryStream(image_buffer);

            st.Close();
            st.Dispose();
            return ms;
        }


        /// <summary>
        /// Returns yourself instance.
        /// </summary>
        public CursorLoader GetCursorLoader
        {
            get { return this; }
        }
    }

    /// <summary>
    /// This class implements converter interface which includes the methods to get cursors.
    /// </summary>
    public class CursorLoaderConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string fileName = parameter as string;
            // value must be a CursorLoader, or the cast throws. A null parameter throws
            // ArgumentException rather than yielding no cursor.
            CursorLoader loader = (CursorLoader)value;
            if (fileName != null)
            {
                return loader.GetSource(fileName);
            }
            else
            {
                throw new ArgumentException("parameter not a Cursor");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
