/*
 * Keeps a per-installation GUID in an encrypted JSON file inside a per-user data folder named
 * after the key, and ties it to the current machine. The constructor resolves the folder and calls
 * Load. Load decrypts the file with the same key, rebuilds the stored HardwareIdentity and keeps
 * the saved GUID only if it still matches the live hardware. Otherwise, or on any read error,
 * CreateNew writes a fresh GUID together with the current hardware values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace lornerex.NorvaBex.App.Licensing
{
    internal class InstallationId
    {
        private string key;

        private string filePath;

        private string folder;

        public string Folder
        {
            get { return folder; }
            private set { folder = value; }
        }

        private string id = a.nj.쯌();

        public string Id
        {
            get { return id; }
            private set { id = value; }
        }

        /// <summary>
        /// Windows and Linux use LocalApplicationData, macOS uses ApplicationData, and other
        /// platforms use a fixed subpath under the user profile. The named subfolder is created if
        /// it is missing.
        /// </summary>
        private string GetDataFolder(string name)
        {
            string text;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                text = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                text = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                text = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            else
            {
                text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), a.nj.쯥(), a.nj.쯤());
            }

            string text2 = Path.Combine(text, name);
            if (!Directory.Exists(text2))
            {
                Directory.CreateDirectory(text2);
            }

            return text2;
        }

        public InstallationId(string Key)
        {
            // Key is both the folder name and the encryption password, so a different key reads a
            // different file, and an existing file cannot be decrypted with another key.
            key = Key;
            Folder = GetDataFolder(Key);
            filePath = Path.Combine(Folder, a.nj.쯍());
            this.Load();
        }

        private void CreateNew()
        {
            try
            {
                string value = Guid.NewGuid().ToString();

                HardwareIdentity obj = new HardwareIdentity();
                string contents = CryptoHelper.EncryptText(JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { a.nj.쮊(), value },
                    { a.nj.쯉(), obj.MachineId },
                    { a.nj.쮃(), obj.MachineName },
                    { a.nj.쮘(), obj.MacAddresses },
                    { a.nj.쮼(), obj.UserName }
                }), key);

                // An existing file is deleted and rewritten, so an ID that no longer matches is
                // replaced.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                File.WriteAllText(filePath, contents);
                this.Id = value;
            }
            catch (Exception e)
            {
                // On failure, Id holds a fixed prefix plus the exception message instead of a
                // GUID, and no file is written.
                this.Id = a.nj.쯯() + e.Message;
                Console.WriteLine(a.nj.쮚() + e.Message);
            }
        }

        private void Load()
        {
            try
            {

                if (!File.Exists(filePath))
                {
                    this.CreateNew();
                }
                else
                {
                    // Values of a Dictionary<string, object> come back as JsonElement, which is
                    // why the MAC entry is cast and enumerated below. A missing ID, name or MAC
                    // entry throws and ends in the catch block.
                    var result = JsonSerializer.Deserialize<Dictionary<string, object>>(CryptoHelper.DecryptText(File.ReadAllText(filePath), key)) ?? new Dictionary<string, object>();

                    string storedId = result[a.nj.쮊()].ToString() ?? a.nj.쮤();

                    // Starts from live values. When the file lacks the machine ID or user name
                    // entry, the live value stays in place and therefore counts as a match in
                    // Matches.
                    HardwareIdentity stored = new HardwareIdentity();
                    stored.MachineName = result[a.nj.쮃()].ToString() ?? a.nj.쮤();

                    JsonElement macElement = (JsonElement)result[a.nj.쮘()];
                    List<string> macList = new List<string>();
                    foreach (var macItem in macElement.EnumerateArray())
                    {
                        string macStr = macItem.GetString();
                        if (!string.IsNullOrEmpty(macStr))
                            macList.Add(macStr);
                    }
                    stored.MacAddresses = macList;

                    if (result.ContainsKey(a.nj.쯉()))
                    {
                        stored.MachineId = result[a.nj.쯉()].ToString() ?? a.nj.쮤();
                    }

                    if (result.ContainsKey(a.nj.쮼()))
                    {
                        stored.UserName = result[a.nj.쮼()].ToString() ?? a.nj.쮤();
                    }

                    HardwareIdentity obj = new HardwareIdentity();
                    // Matches needs a score of at least 2, with the user name counted.
                    if (stored.Matches(obj))
                    {
                        this.Id = storedId;
                    }
                    else
                    {
                        this.CreateNew();
                    }
                }
            }
            catch (Exception e)
            {
                // Decryption failures, JSON errors and missing entries all fall through to a new
                // ID.
                this.CreateNew();
                Console.WriteLine(a.nj.쮎() + e.Message);
            }
        }
    }
}
