/*
 * Keeps crash reports on disk in one subdirectory per container id. Each crash is a JSON file
 * named by its id with a .crash extension, and a container can also hold a .dmp minidump and a
 * crashlog.log. Readers treat missing items as empty, returning null or an empty array, and
 * ReadCrashes logs and skips files it cannot parse. Json.NET writes compact output with null
 * members omitted, so unset optional fields do not appear in the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BB.Crashes.Metadata;
using BB.Logging;
using BB.Utils;
using Core.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using XLog;

namespace BB.Crashes
{
    internal sealed class CrashStorage
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("CrashStorage", LogCategory.Core);

        private const string CrashFileExtension = ".crash";
        private const string MinidumpFileExtension = ".dmp";

        private readonly IDirectory _directory;

        public CrashStorage(IDirectory directory)
        {
            _directory = directory;
            // Only the root is created here; container subdirectories are created by WriteCrash
            // when first needed.
            _directory.Create();
        }

        public byte[] ReadMinidump(string containerId)
        {
            var minidumpDirectory = _directory.Subdirectory(containerId);
            if (!minidumpDirectory.Exists)
            {
                return null;
            }

            // Only the first matching .dmp file is read; any others are ignored.
            var minidumpFile = minidumpDirectory.GetFiles("*" + MinidumpFileExtension).FirstOrDefault();
            if (minidumpFile == null)
            {
                return null;
            }

            return ReadMinidumpFile(minidumpFile);
        }

        /// <summary>
        /// An iterator: nothing is read until enumeration starts, and each file is parsed as the
        /// caller advances.
        /// </summary>
        public IEnumerable<CrashMetadata> ReadCrashes(string containerId)
        {
            var crashDirectory = _directory.Subdirectory(containerId);
            if (crashDirectory.Exists)
            {
                var crashFiles = crashDirectory.GetFiles("*" + CrashFileExtension);
                foreach (var crashFile in crashFiles)
                {
                    CrashMetadata crash = null;

                    // A file that fails to parse is logged and skipped so the remaining files are
                    // still returned; one that deserializes to null is skipped as well.
                    try
                    {
                        crash = ReadCrashFile(crashFile);
                    }
                    catch (Exception exception)
                    {
                        Log.Error("Error reading crash file", exception);
                    }

                    if (crash != null)
                    {
                        yield return crash;
                    }
                }
            }
        }

        public void WriteCrash(string containerId, CrashMetadata crash)
        {
            var directory = _directory.Subdirectory(containerId);
            if (!directory.Exists)
            {
                directory.Create();
            }

            // The file name comes from crash.Id, so two crashes with the same id map to the same
            // file.
            using (var stream = directory.File(crash.Id + CrashFileExtension).Open(XFileMode.Write))
            using (var streamWriter = new StreamWriter(stream))
            using (var writer = new JsonTextWriter(streamWriter))
            {
                CreateSerializer().Serialize(writer, crash);
            }
        }

        public void DeleteContainer(string containerId)
        {
            var containerDirectory = _directory.Subdirectory(containerId);
            if (containerDirectory.Exists)
            {
                var files = containerDirectory.GetFiles("*");
                foreach (var file in files)
                {
                    // Directory.Delete without the recursive flag throws on a non-empty directory,
                    // so the files are removed first.
                    file.Delete();
                }

                Directory.Delete(containerDirectory.Path);
            }
        }

        public void DeleteCrash(string containerId, string crashId)
        {
            var containerDirectory = _directory.Subdirectory(containerId);
            // A missing file or container deletes nothing and raises no error.
            var crashFile = containerDirectory.File(crashId + CrashFileExtension);
            if (crashFile.Exists)
            {
                crashFile.Delete();
            }
        }

        /// <summary>
        /// The directory names alone are the container ids.
        /// </summary>
        public string[] GetContainerIds() =>
            _directory.GetDirectories("*").SelectArray(directory => Path.GetFileName(directory.Path));

        public byte[] ReadCrashLogFile(string containerId, int maxLength)
        {
            var crashLogFile = _directory.Subdirectory(containerId).File("crashlog.log");
            if (!crashLogFile.Exists)
            {
                return new byte[0];
            }

            using (var stream = crashLogFile.Open())
            {
                var length = stream.Length;
                // Takes the tail of the log; for example a 5000-byte file with maxLength 1024
                // gives 1024 and a start position of 3976, while a 300-byte file gives 300 and is
                // read whole.
                var overhead = Math.Min(maxLength, length);
                stream.Position = length - overhead;
                // The cast fits in an int because the value never exceeds maxLength.
                return ReadBytes(stream, (int)overhead);
            }
        }

        /// <summary>
        /// A new serializer per call; reading and writing share these settings.
        /// </summary>
        private JsonSerializer CreateSerializer() =>
            JsonSerializer.Create(new JsonSerializerSettings
            {
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Ignore
            });

        private CrashMetadata ReadCrashFile(IFile file)
        {
            using (var stream = file.Open())
            using (var streamReader = new StreamReader(stream))
            using (var textReader = new JsonTextReader(streamReader))
            {
                return CreateSerializer().Deserialize<CrashMetadata>(textReader);
            }
        }

        private byte[] ReadMinidumpFile(IFile file)
        {
            // Read errors are logged and turned into null, the same result ReadMinidump gives for
            // a missing file.
            try
            {
                using (var stream = file.Open())
                {
                    var length = (int)stream.Length;
                    return ReadBytes(stream, length);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Error reading minidump file", exception);
                return null;
            }
        }

        /// <summary>
        /// Loops because a single Read may return fewer bytes than requested; for example length 10
        /// with reads of 6 and then 0 gives a 6-byte array.
        /// </summary>
        private byte[] ReadBytes(Stream stream, int length)
        {
            var buffer = new byte[length];
            var totalRead = 0;
            while (totalRead < length)
            {
                // A stream that ends early makes Read return 0, so reading stops there and only the
                // bytes read are returned.
                var read = stream.Read(buffer, totalRead, length - totalRead);
                if (read == 0)
                {
                    Array.Resize(ref buffer, totalRead);
                    break;
                }

                totalRead += read;
            }

            return buffer;
        }
    }
}
