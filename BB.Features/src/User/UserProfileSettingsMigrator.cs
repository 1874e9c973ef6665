/*
 * Moves per-profile settings files into encrypted string storage. For each root subdirectory named
 * "Settings_<id>", every file becomes one stored value: the key is built from the id and the file
 * name, and the value is the file's text. Each file is deleted after it is stored, so running the
 * migration again only picks up files that are still there.
 */
using System.IO;
using BB.Features.Storage;
using BB.Features.Storage.Migration;
using Core.Storage;
using static Core.Storage.XFileMode;

namespace BB.Features.User
{
    internal sealed class UserProfileSettingsMigrator : IStorageMigrator
    {
        private readonly IDirectory _rootSettingsDirectory;

        private readonly IEncryptedStringStorage _encryptedStringStorage;

        private readonly string _propertyNameFormat;

        public UserProfileSettingsMigrator(IDirectory rootSettingsDirectory, IEncryptedStringStorage encryptedStringStorage, string propertyNameFormat)
        {
            _rootSettingsDirectory = rootSettingsDirectory;
            _encryptedStringStorage = encryptedStringStorage;
            _propertyNameFormat = propertyNameFormat;
        }

        public void Migrate()
        {
            foreach (IDirectory userProfileSettingsDir in _rootSettingsDirectory.EnumerateDirectories($"Settings_*"))
            {
                // Strips the "Settings_" prefix from the directory name, for example "Settings_42"
                // becomes "42".
                string userProfileId = Path.GetFileName(userProfileSettingsDir.Path).Substring("Settings_".Length);
                foreach (IFile userProfileSettingsFile in userProfileSettingsDir.GetFiles("*"))
                {
                    string availabilityStepBitmask = Path.GetFileName(userProfileSettingsFile.Path);
                    // The format receives the profile id as {0} and the file name as {1}. With a
                    // format of "p_{0}_{1}", profile "42" and file "7", the key is "p_42_7".
                    string availabilityStepPropertyName = string.Format(_propertyNameFormat, userProfileId, availabilityStepBitmask);
                    string availabilityStepBitmaskContent = ReadContent(userProfileSettingsFile);
                    _encryptedStringStorage.Set(availabilityStepPropertyName, availabilityStepBitmaskContent);
                    // Deleting only after Set means that a failure while reading or storing leaves
                    // the file in place for a later run.
                    userProfileSettingsFile.Delete();
                }
            }
        }

        /// <summary>
        /// Reads the whole file as text with a StreamReader. The using declarations dispose the
        /// reader and the stream when the method returns.
        /// </summary>
        private static string ReadContent(IFile file)
        {
            using Stream stream = file.Open(Open);
            using StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
