/*
 * Writes or removes this executable's path under the current user's Run key so Windows starts it
 * at logon, and keeps a user-chosen folder path in the current-user registry hive. Both methods
 * are static and share no state, and each reports failure through its return value instead of
 * throwing.
 */
using System;
using System.Windows.Forms; //Application
using System.IO; //Directory

namespace TellaVio.TimerSwitchOff
{
    class autorun
    {
        private const string name = "TellaVio_TimeSwitchOff";

        /// <summary>
        /// Returns true once the value is written or removed. Any registry failure returns false,
        /// including deleting a value that does not exist, because DeleteValue without a flag
        /// throws then.
        /// </summary>
        public static bool SetAutorunValue(bool autorun)
        {
            string path = Application.ExecutablePath;
            Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run\\");
            try
            {
                if (autorun)
                {
                    reg.SetValue(name, path);
                }
                else
                {
                    reg.DeleteValue(name);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                reg.Close();
            }
            return true;
        }

        /// <summary>
        /// null only reads the stored path, true lets the user pick a folder and stores it, false
        /// erases it. Every exception yields an empty string. For a plain read the result of
        /// GetValue is returned as is, so nothing stored gives null.
        /// </summary>
        public static string HistoryValue(bool? pathOn = null)
        {
            string path = Environment.CurrentDirectory;

            try
            {
                 path = (string)Microsoft.Win32.Registry.CurrentUser.GetValue("Software\\TellaVio.TimerSwitchOff\\");

                bool isset = (!String.IsNullOrWhiteSpace(path) && Directory.Exists(path));


                if (pathOn == true)
                {
                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    // Browsing starts at the stored folder only if it is non-blank and still
                    // exists, otherwise at the current directory.
                    folderBrowserDialog.SelectedPath = isset ? path : Environment.CurrentDirectory;
                    folderBrowserDialog.ShowNewFolderButton = true;
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        path = folderBrowserDialog.SelectedPath;
                    }
                    else
                    {
                        // A cancelled dialog stores an empty string over any earlier value, so a
                        // later read sees no folder.
                        path = String.Empty;
                    }
                    Microsoft.Win32.Registry.CurrentUser.SetValue("Software\\TellaVio.TimerSwitchOff\\", path, Microsoft.Win32.RegistryValueKind.ExpandString);

                }
                else if (pathOn == false)
                {
                    // The false argument stops an exception when nothing is stored, so erasing
                    // twice is harmless.
                    Microsoft.Win32.Registry.CurrentUser.DeleteValue("Software\\TellaVio.TimerSwitchOff\\", false);
                    path = String.Empty;
                }

            }
            catch
            {
                path = String.Empty;
            }

            return path;
        }
    }
}
