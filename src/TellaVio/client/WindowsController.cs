/*
 * Logs off, shuts down, restarts, suspends or hibernates Windows through the Windows API. The
 * process's shutdown privilege is enabled first where Windows asks for it; PrivilegeException
 * tells that it could not be had.
 */
using System;
using System.Runtime.InteropServices;

namespace TellaVio.client
{
    /// <summary>
    /// ExitWindows sends Suspend and Hibernate to SetSuspendState and maps the other three values
    /// to ExitWindowsEx flags.
    /// </summary>
    public enum RestartOptions
    {
        LogOff,
        ShutDown,
        Reboot,
        Suspend,
        Hibernate
    }

    public static class WindowsController
    {
        /// <summary>
        /// The flags are OR-ed together, and EWX_FORCE is added only when the caller sets force.
        /// </summary>
        private const uint EWX_LOGOFF = 0x0, EWX_SHUTDOWN = 0x1, EWX_REBOOT = 0x2, EWX_FORCE = 0x4, EWX_POWEROFF = 0x8;
        private const uint TOKEN_ADJUST_PRIVILEGES = 0x20, TOKEN_QUERY = 0x8, SE_PRIVILEGE_ENABLED = 0x2;
        private const int ERROR_NOT_ALL_ASSIGNED = 1300;

        /// <summary>
        /// This mirrors the Windows TOKEN_PRIVILEGES struct with exactly one privilege entry. Pack
        /// = 4 puts the 8-byte Luid at offset 4, right after the count, which is where Windows
        /// expects it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TokenPrivileges
        {
            public uint PrivilegeCount;
            public long Luid;
            public uint Attributes;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(uint uFlags, uint dwReason);

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAll, ref TokenPrivileges newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

        /// <summary>
        /// Does what the option names. force makes log off, shut down and restart close programs without
        /// asking them to save.
        /// </summary>
        public static void ExitWindows(RestartOptions how, bool force)
        {
            // Every option except LogOff needs SeShutdownPrivilege. If it cannot be enabled,
            // PrivilegeException is thrown before anything is shut down.
            if (how != RestartOptions.LogOff) EnableShutdownPrivilege();
            switch (how)
            {
                case RestartOptions.Suspend:
                case RestartOptions.Hibernate:
                    // force becomes forceCritical. Passing false for disableWakeEvent leaves wake
                    // events able to wake the machine.
                    SetSuspendState(how == RestartOptions.Hibernate, force, false);
                    return;
            }
            // For example, ShutDown gives 0x1 | 0x8 = 0x9, or 0xD with force. Reboot gives 0x2,
            // and LogOff gives 0x0, or just 0x4 when forced.
            uint flags = how == RestartOptions.ShutDown ? EWX_SHUTDOWN | EWX_POWEROFF
                : how == RestartOptions.Reboot ? EWX_REBOOT : EWX_LOGOFF;
            ExitWindowsEx(force ? flags | EWX_FORCE : flags, 0);
        }

        private static void EnableShutdownPrivilege()
        {
            IntPtr token;
            // Adjust rights are needed to enable the privilege, and query rights to read the
            // token.
            if (!OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out token))
                throw new PrivilegeException("OpenProcessToken failed: " + Marshal.GetLastWin32Error());
            try
            {
                var privileges = new TokenPrivileges { PrivilegeCount = 1, Attributes = SE_PRIVILEGE_ENABLED };
                // AdjustTokenPrivileges can succeed without granting anything and report
                // ERROR_NOT_ALL_ASSIGNED, so the last error is checked too. Short-circuiting makes
                // sure it is read straight after that call. A zero buffer length with null
                // pointers means the previous state is not returned.
                if (!LookupPrivilegeValue(null, "SeShutdownPrivilege", out privileges.Luid)
                    || !AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero)
                    || Marshal.GetLastWin32Error() == ERROR_NOT_ALL_ASSIGNED)
                    throw new PrivilegeException("SeShutdownPrivilege could not be enabled: " + Marshal.GetLastWin32Error());
            }
            finally
            {
                // The token handle is closed whether enabling succeeded or threw.
                CloseHandle(token);
            }
        }
    }
}
