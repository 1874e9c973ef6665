/*
 * Builds and compares a machine fingerprint made of a machine ID, a machine name, a user name and
 * a list of MAC addresses. The public constructor collects live values: the registry on Windows, a
 * file on Linux, a child process on macOS, and NetworkInterface for the MACs. FromValues builds an
 * instance from stored strings instead. Score adds up the fields that agree, weighting each shared
 * MAC by whether either side flagged it as a physical adapter, and Matches accepts a pair once
 * that total reaches 2.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace lornerex.NorvaBex.App.Licensing
{
    internal class HardwareIdentity
    {
        private string machineId = a.nj.쮲();
        private string machineName = a.nj.쮤();
        private List<string> macAddresses = new List<string>();
        private string userName = a.nj.쮤();
        /// <summary>
        /// Handle and access flags for the Win32 registry calls below. The 64-bit view flag makes
        /// the read use the 64-bit registry even from a 32-bit process.
        /// </summary>
        private static readonly IntPtr LocalMachineKey = new IntPtr(-2147483646);
        private const int KeyRead = 131097;
        private const int KeyWow64_64Key = 256;
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegOpenKeyEx(IntPtr key, string subKey, int options, int desired, out IntPtr result);
        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegQueryValueEx(IntPtr key, string valueName, IntPtr reserved, out uint type, StringBuilder data, ref uint dataSize);
        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
        private static extern int RegCloseKey(IntPtr key);

        private static string ReadWindowsMachineId()
        {
            // A nonzero status means the key could not be opened, and the fallback value is
            // returned without closing anything.
            if (RegOpenKeyEx(LocalMachineKey, a.nj.쯰(), 0, KeyRead | KeyWow64_64Key, out var hKey) != 0)
                return a.nj.쮲();

            try
            {
                var sb = new StringBuilder(256);
                uint size = 256;
                // The buffer holds 256 characters and size is given in bytes. A failed query,
                // including a buffer that is too small, returns the fallback, and the finally
                // block always closes the opened key.
                return RegQueryValueEx(hKey, a.nj.쮺(), IntPtr.Zero, out _, sb, ref size) == 0 ? sb.ToString() : a.nj.쮲();
            }
            finally { RegCloseKey(hKey); }
        }

        private static string ReadMacOsMachineId()
        {
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = a.nj.쯏(),
                    Arguments = a.nj.쮗(),
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                // Output is read to the end before WaitForExit, so a full pipe cannot stall the
                // child. The result of the 2000 ms wait is not checked, and the ID is regex group
                // 1 of the output. Any exception yields the fallback.
                using var process = Process.Start(psi);
                if (process == null) return a.nj.쮲();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit(2000);

                var match = Regex.Match(output, a.nj.쯞());
                return match.Success ? match.Groups[1].Value : a.nj.쮲();
            }
            catch { return a.nj.쮲(); }
        }

        public static string GetMachineId()
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return ReadWindowsMachineId();
                }

                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // The two paths are tried in order and the first file that exists wins, with
                    // surrounding whitespace such as a trailing newline trimmed.
                    var paths = new[] { a.nj.쮄(), a.nj.쯫() };
                    foreach (var path in paths)
                    {
                        if (File.Exists(path))
                        {
                            return File.ReadAllText(path).Trim();
                        }
                    }
                    return a.nj.쮲();
                }

                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return ReadMacOsMachineId();
                }

                return a.nj.쮲();
            }
            catch { return a.nj.쮲(); }
        }

        private static string FormatMac(string mac)
        {
            // Only strings of 12 or 16 characters are cut into two-character chunks and joined by
            // a separator, giving six pairs or eight pairs. Any other length passes through
            // unchanged.
            if (mac.Length != 12 && mac.Length != 16)
            {
                return mac;
            }

            var n = 2;
            var chunks = from index in Enumerable.Range(0, mac.Length / n) select mac.Substring(index * n, n);
            return string.Join(a.nj.쮣(), chunks.ToArray());
        }

        public static string GetUserName()
        {
            return Environment.UserName;
        }

        public static string GetMachineName()
        {
            return Environment.MachineName;
        }

        public static string GetOsVersion()
        {
            return Environment.OSVersion.ToString();
        }

        public string MachineId
        {
            get => machineId;
            set => machineId = value;
        }

        public string MachineName
        {
            get => machineName;
            set => machineName = value;
        }

        public List<string> MacAddresses
        {
            get => macAddresses;
            set => macAddresses = value;
        }

        public string UserName
        {
            get => userName;
            set => userName = value;
        }

        public HardwareIdentity()
        {
            MachineId = GetMachineId();
            MachineName = GetMachineName();
            MacAddresses = GetMacAddresses();
            UserName = GetUserName();
        }

        /// <summary>
        /// Skips all collection so that FromValues can fill the fields itself; the field
        /// initializers still run.
        /// </summary>
        internal HardwareIdentity(bool empty) { }

        public bool Matches(HardwareIdentity other)
        {
            if (other == null)
                return false;
            // Two points are needed, with the user name counted. Equal machine IDs plus one shared
            // physical MAC give 2.0 and match. An equal user name plus one shared virtual MAC give
            // 1.5 and do not.
            return Score(other, true) >= 2.0;
        }

        /// <summary>
        /// Each scalar field adds 1 only when both sides are non-empty and equal ignoring case, so
        /// two missing values never count as agreement. The user name counts only when
        /// checkUserName is set.
        /// </summary>
        internal double Score(HardwareIdentity other, bool checkUserName)
        {
            if (other == null)
                return 0.0;

            double match = 0.0;

            if (!string.IsNullOrEmpty(MachineId) && !string.IsNullOrEmpty(other.MachineId) && MachineId.Equals(other.MachineId, StringComparison.OrdinalIgnoreCase))
                match++;

            if (!string.IsNullOrEmpty(MachineName) && !string.IsNullOrEmpty(other.MachineName) &&
                MachineName.Equals(other.MachineName, StringComparison.OrdinalIgnoreCase))
                match++;

            if (checkUserName && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(other.UserName) &&
                UserName.Equals(other.UserName, StringComparison.OrdinalIgnoreCase))
                match++;

            // Gelişmiş MAC karşılaştırma
            if (MacAddresses != null && other.MacAddresses != null)
            {
                // Each MAC on this side is looked up by its lowercased, prefix-stripped value. A
                // hit adds 1 if either side flagged that MAC as physical, otherwise 0.5.
                // Duplicates in this list are counted once each.
                var otherMacs = other.MacAddresses.Where(x => !string.IsNullOrEmpty(x))
                    .Select(SplitMac)
                    .ToList();

                foreach (var mac in MacAddresses.Where(m => !string.IsNullOrEmpty(m)))
                {
                    var (macValue, isPhysical) = SplitMac(mac);

                    var matchingMac = otherMacs.FindIndex(m => m.value == macValue);
                    if (matchingMac >= 0)
                    {
                        if (isPhysical || otherMacs[matchingMac].physicalAdapter)
                            match += 1.0;
                        else
                            match += 0.5;
                    }
                }
            }

            return match;
        }

        internal static HardwareIdentity FromValues(string machineId, string machineName, string macString, string userName = "")
        {
            var identity = new HardwareIdentity(true);
            // Null arguments are replaced by a fallback string rather than left null.
            identity.MachineId = machineId ?? a.nj.쮲();
            identity.MachineName = machineName ?? a.nj.쮲();
            identity.UserName = userName ?? a.nj.쮲();
            identity.MacAddresses = new List<string>();

            if (!string.IsNullOrWhiteSpace(macString))
            {
                // Splits on commas, trims each entry and drops empty ones, so "a, ,b" yields two
                // addresses.
                string[] macs = macString.Split(',');
                foreach (var mac in macs)
                {
                    string trimmed = mac.Trim();
                    if (!string.IsNullOrEmpty(trimmed))
                        identity.MacAddresses.Add(trimmed);
                }
            }

            return identity;
        }

        internal static (string value, bool physicalAdapter) SplitMac(string mac)
        {
            // Lowercases first, so the prefix check and all later comparisons ignore case. When
            // the prefix is present, the first two characters are removed and the address is
            // flagged as physical.
            var macLower = mac.ToLowerInvariant();
            if (!macLower.StartsWith(a.nj.쮽()))
            {
                return (macLower, false);
            }
            return (macLower.Substring(2), true);
        }

        private static bool IsPhysicalAdapter(NetworkInterface adapter)
        {
            try
            {
                // A match of any of these markers in the lowercased name or description marks the
                // adapter as virtual.
                string[] virtualMarkers = new[] {
                    a.nj.쯎(),
                    a.nj.쮻(),
                    a.nj.쯀(),
                    a.nj.쮅(),
                    a.nj.쯟(),
                    a.nj.쯕(),
                    a.nj.쯨(),
                    a.nj.쮍(),
                    a.nj.쮰(),
                    a.nj.쯅(),
                    a.nj.쮑(),
                    a.nj.쮡(),
                    a.nj.쮓(),
                    a.nj.쯵(),
                    a.nj.쮳()
                };

                string name = adapter.Name?.ToLowerInvariant() ?? a.nj.쮲();
                string desc = adapter.Description?.ToLowerInvariant() ?? a.nj.쮲();

                foreach (var marker in virtualMarkers)
                {
                    if (name.Contains(marker) || desc.Contains(marker))
                        return false;
                }

                // Loopback interfaces and those reporting a speed of zero or less also count as
                // non-physical. Any exception while reading the adapter gives false.
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    return false;

                if (adapter.Speed <= 0)
                    return false;

                return true;
            }
            catch { return false; }
        }

        public static List<string> GetMacAddresses()
        {
            try
            {
                List<string> list = new List<string>();
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string mac = nic.GetPhysicalAddress().ToString();
                    // Skips empty addresses and one excluded value. Physical adapters get a marker
                    // prepended to the formatted address.
                    if (mac != a.nj.쮈() && !string.IsNullOrEmpty(mac))
                    {
                        string formattedMac = FormatMac(mac);

                        if (IsPhysicalAdapter(nic))
                            formattedMac = a.nj.쯽() + formattedMac;

                        list.Add(formattedMac);
                    }
                }

                // Deterministik sıralama (alfabetik)
                list.Sort();

                // The sort keeps the order of the list independent of the order in which the
                // interfaces were enumerated. Any exception discards partial results and returns
                // an empty list.
                return list;
            }
            catch { return new List<string>(); }
        }

        public static string GetMacAddressString()
        {
            var macs = GetMacAddresses();
            var sb = new StringBuilder();
            foreach (var m in macs)
            {
                // The separator goes only between entries, so the string has no trailing
                // separator.
                if (sb.Length > 0)
                    sb.Append(a.nj.쯾());
                sb.Append(m);
            }
            return sb.ToString();
        }
    }
}
