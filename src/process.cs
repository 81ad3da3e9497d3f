/*
 * Wraps a System.Diagnostics.Process and gives it a display name that falls back to the bare
 * process name when the module data can't be read.
 */
using System.Diagnostics;

namespace TellaVio.TimerSwitchOff
{
    public class process
    {
        public process(Process process)
        {
            Proc = process;
        }

        public System.Diagnostics.Process Proc { get; set; }
        
        public string Name
        {
            get
            {
                try
                {
                    // The name is product, then company in parentheses, then window title, e.g.
                    // "Tool (Vendor) doc.txt - Tool"; any exception reading MainModule, which can
                    // happen for other processes, drops to ProcessName.
                    return Proc.MainModule.FileVersionInfo.ProductName + " (" + Proc.MainModule.FileVersionInfo.CompanyName + ") " + MainWindowTitle;

                }
                catch
                {
                    return Proc.ProcessName;
                }
            }
        }

        public string MainWindowTitle
        {
            get
            {
                try
                {
                    return Proc.MainWindowTitle;
                }
                catch
                {
                    return "";
                }
            }
        }

        public string sortName { get { return Proc.ProcessName; } }
    }
}
