/*
 * Persists ANR models in a directory, one JSON file each, named from the model's id with an .anr
 * extension. Write creates the directory on demand. ReadAll lazily yields every file that parses
 * and logs and skips the others, and Delete removes the file matching a model. The ANR handler
 * writes from the watchdog thread and later reads and deletes when reporting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core.Storage;
using Newtonsoft.Json;
using XLog;

namespace BB.XA.ANRs
{
    internal class AndroidAnrStorage
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("AndroidAnrStorage", Logging.LogCategory.Core);

        private readonly IDirectory _directory;

        public AndroidAnrStorage(IDirectory anrReportsDirectory)
        {
            _directory = anrReportsDirectory;
        }

        public void Write(AndroidAnrModel anr)
        {
            // Directory creation sits outside the try, so a failure here reaches the caller
            // instead of being logged.
            if (!_directory.Exists)
                _directory.Create();
            try
            {
                // Models with the same id map to the same file name, so a later write goes to the
                // same file.
                WriteAnrFile(_directory.File($"{anr.GetId()}.anr"), anr);
            }
            catch (Exception e)
            {
                Log.Error("Error writing anr file", e);
            }
        }

        /// <summary>
        /// Iterator method: nothing is read until enumeration, and a missing directory yields an
        /// empty sequence.
        /// </summary>
        public IEnumerable<AndroidAnrModel> ReadAll()
        {
            var directory = _directory;
            if (directory.Exists)
            {
                var files = directory.GetFiles("*.anr");
                foreach (var file in files)
                {
                    // Stays null on a parse failure or a null deserialization result; such files
                    // are skipped but not deleted, so they are tried again on every read.
                    AndroidAnrModel anr = null;
                    try
                    {
                        anr = ReadAnrFile(file);
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error reading anr file", e);
                    }

                    if (anr != null)
                        yield return anr;
                }
            }
        }

        public void Delete(AndroidAnrModel anr)
        {
            // Deletion only finds the file if GetId returns the same value after the JSON round
            // trip as when the model was written.
            var file = _directory.File($"{anr.GetId()}.anr");
            if (file.Exists)
                file.Delete();
        }

        private static AndroidAnrModel ReadAnrFile(IFile file)
        {
            using (var fileStream = file.Open(XFileMode.Open))
            {
                using (var textReader = new StreamReader(fileStream))
                {
                    using (var jsonTextReader = new JsonTextReader(textReader))
                    {
                        var serializer = CreateSerializer();
                        return serializer.Deserialize<AndroidAnrModel>(jsonTextReader);
                    }
                }
            }
        }

        private static void WriteAnrFile(IFile file, AndroidAnrModel anr)
        {
            using (var fileStream = file.Open(XFileMode.Create))
            {
                using (var textWriter = new StreamWriter(fileStream))
                {
                    using (var jsonTextWriter = new JsonTextWriter(textWriter))
                    {
                        var serializer = CreateSerializer();
                        serializer.Serialize(jsonTextWriter, anr);
                    }
                }
            }
        }

        /// <summary>
        /// A new serializer per call; null properties are omitted and output has no indentation.
        /// </summary>
        private static JsonSerializer CreateSerializer()
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.None
            };
            return JsonSerializer.Create(settings);
        }
    }
}
