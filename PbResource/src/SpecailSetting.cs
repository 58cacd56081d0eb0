/*
 * Reads one registry value through InstallAtrac and uses it to choose file dialog filter text and
 * to show or hide elements marked with the attached IsAtracLogo property. InstallAtrac opens the
 * key on every access with no caching, so each filter, description or visibility update reflects
 * the registry at that moment.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace PbResource
{
    public class SpecailSetting : DependencyObject
    {
        #region IsAtracLogo

        /// <summary>
        /// Attached property with default false; each change calls IsAtracLogoPropertyChanged on
        /// the target object.
        /// </summary>
        public static readonly DependencyProperty IsAtracLogoProperty =
            DependencyProperty.RegisterAttached(
                "IsAtracLogo",
                typeof(bool),
                typeof(SpecailSetting),
                new UIPropertyMetadata(false, IsAtracLogoPropertyChanged));

        public static string GetMusicFilter
        {
            get
            {
                if (InstallAtrac)
                {
                    // Semicolon-separated patterns in file dialog filter form; when InstallAtrac
                    // is true, two more patterns, *.oma and *.aa3, are added.
                    return "*.wav;*.mp3;*.wma;*.m4a;*.mp4;*.ac3;*.oma;*.aa3";
                }
                else
                {
                    return "*.wav;*.mp3;*.wma;*.m4a;*.mp4;*.ac3";
                }
            }
        }

        public static string GetMusicFilterDescription
        {
            get
            {
                if (InstallAtrac)
                {
                    return StringLoader.GlobalStringLoader.GetString("D_FILE_STR_O_2_FILES_1");
                }
                else
                {
                    return StringLoader.GlobalStringLoader.GetString("D_FILE_STR_O_2_FILES_2");
                }
            }
        }

        public static bool InstallAtrac
        {
            get
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Sony Corporation\PELVOVAN Movie Story\1.0\App");
                // A missing key or missing value counts as installed; otherwise only a value whose
                // string form is exactly "1" returns true.
                object value = key != null ? key.GetValue("InstalledATRAC") : null;
                if (key != null)
                {
                    key.Close();
                }
                if (value == null)
                {
                    return true;
                }
                else if (value.ToString() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public static bool GetIsAtracLogo(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAtracLogoProperty);
        }

        public static void SetIsAtracLogo(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAtracLogoProperty, value);
        }

        private static void IsAtracLogoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Acts only on UIElements whose value was set locally, so a value supplied by a style
            // setter is ignored.
            if (d is UIElement && DependencyProperty.UnsetValue != d.ReadLocalValue(IsAtracLogoProperty))
            {
                bool isAtracLogo = (bool)d.ReadLocalValue(IsAtracLogoProperty);
                // Setting false leaves Visibility untouched; when true and the check fails, Hidden
                // rather than Collapsed keeps the element's layout space.
                if (isAtracLogo)
                {
                    UIElement Element = d as UIElement;
                    if (InstallAtrac)
                    {
                        Element.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        Element.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
        }

        #endregion
    }
}
