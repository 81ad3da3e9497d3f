/*
 * These tests run against the current user's real registry. They check that
 * autorun.SetAutorunValue adds and removes the startup entry and that autorun.HistoryValue reads
 * and erases the history value. Each test saves the existing value first and writes it back in
 * finally.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using TellaVio.TimerSwitchOff;
using Xunit;

namespace TimerSwitchOff.Tests
{
    public class AutorunTests
    {
        private const string RunKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run\\";
        private const string HistoryName = "Software\\TellaVio.TimerSwitchOff\\";

        /// <summary>
        /// Returns null when either the Run key or the value is missing.
        /// </summary>
        private static object StartupValue()
        {
            using (var run = Registry.CurrentUser.OpenSubKey(RunKey)) return run?.GetValue("TellaVio_TimeSwitchOff");
        }

        [Fact]
        public void StartupOnWritesThisExecutableAndStartupOffRemovesIt()
        {
            object before = StartupValue();
            try
            {
                Assert.True(autorun.SetAutorunValue(true));
                Assert.Equal(Application.ExecutablePath, StartupValue());

                Assert.True(autorun.SetAutorunValue(false));
                Assert.Null(StartupValue());
                // A second removal is expected to return false, because nothing is left to remove.
                Assert.False(autorun.SetAutorunValue(false));
            }
            finally
            {
                if (before != null) using (var run = Registry.CurrentUser.CreateSubKey(RunKey)) run.SetValue("TellaVio_TimeSwitchOff", before);
            }
        }

        [Fact]
        public void HistoryFolderIsReadBackAndHistoryOffErasesIt()
        {
            object before = Registry.CurrentUser.GetValue(HistoryName);
            string folder = System.IO.Path.GetTempPath();
            try
            {
                // The value is written as an expandable string, and the temp path contains no
                // variables, so it reads back unchanged.
                Registry.CurrentUser.SetValue(HistoryName, folder, RegistryValueKind.ExpandString);
                Assert.Equal(folder, autorun.HistoryValue());

                // HistoryValue(false) is expected to erase the value and return "", after which
                // reading gives null, and erasing again still gives "".
                Assert.Equal("", autorun.HistoryValue(false));
                Assert.Null(autorun.HistoryValue());
                Assert.Equal("", autorun.HistoryValue(false));
            }
            finally
            {
                if (before != null) Registry.CurrentUser.SetValue(HistoryName, before, RegistryValueKind.ExpandString);
            }
        }
    }
}
