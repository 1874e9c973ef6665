/*
 * Reports whether the process appears to run in a remote session. Windows asks a system metric.
 * Linux and macOS check environment variables, whether standard input is a terminal, and whether a
 * file exists. Other platforms return false.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace lornerex.NorvaBex.App.Licensing
{
    internal static class RemoteSessionDetector
    {
        [DllImport("libc", EntryPoint = "isatty", SetLastError = true)]
        private static extern int IsATty(int fileDescriptor);

        private const int SmRemoteSession = 4096;

        [DllImport("user32.dll", EntryPoint = "GetSystemMetrics")]
        private static extern int GetSystemMetrics(int index);

        private const int StandardInput = 0;

        public static bool IsRemoteSession()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // A nonzero result for the SmRemoteSession metric means a remote session.
                return GetSystemMetrics(SmRemoteSession) != 0;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) || RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                // Any of these six environment variables being defined, even as an empty string,
                // returns true.
                if (Environment.GetEnvironmentVariable(a.nj.쮮()) != null || Environment.GetEnvironmentVariable(a.nj.쯸()) != null || Environment.GetEnvironmentVariable(a.nj.쮨()) != null) { return true; }
                if (Environment.GetEnvironmentVariable(a.nj.쮫()) != null || Environment.GetEnvironmentVariable(a.nj.쯼()) != null || Environment.GetEnvironmentVariable(a.nj.쯻()) != null) { return true; }
                // isatty returns nonzero when standard input is a terminal. Errors, such as libc
                // failing to load, are swallowed.
                try { if (IsATty(StandardInput) != 0) { return true; } } catch { }
                try { if (File.Exists(a.nj.쯑()) && !Console.IsInputRedirected) { return true; } } catch { }
            }

            return false;
        }
    }
}
