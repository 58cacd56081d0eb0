using Microsoft.Win32;

namespace Bravenia.Utility
{
    public enum PelvovanProject
    {
        VhnEdit
    }

    public enum BraveniaModule
    {
        DRPCommonPath
    }

    public class RegistryEditor
    {
        /// <summary>
        /// Reads value name of HKEY_LOCAL_MACHINE\Software\Bravenia\project\module; null when the
        /// key or the value is absent.
        /// </summary>
        public string ReadValue(PelvovanProject project, BraveniaModule module, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Bravenia\" + project + @"\" + module))
            {
                object value = key != null ? key.GetValue(name) : null;
                return value != null ? value.ToString() : null;
            }
        }
    }
}
