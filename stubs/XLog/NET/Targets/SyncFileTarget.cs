// Replaces the XLog logging library's file target (stand-in written from the game's callers).
using System.Collections.Generic;
using System.IO;
using System.Text;
using XLog.Formatters;

namespace XLog.NET.Targets
{
    /// <summary>
    /// Appends each entry to a file as it is written. When backed up, a file left by an earlier
    /// run is first moved to "&lt;path&gt;.bak" and a new file is started; otherwise the file is
    /// continued. Its logs are the current file, then the backup.
    /// </summary>
    public class SyncFileTarget : Target, ILogStorage
    {
        private readonly string _path;
        private readonly string _backupPath;
        private readonly StreamWriter _writer;

        public SyncFileTarget(IFormatter formatter, string path, bool backedUp = true) : base(formatter)
        {
            _path = path;
            _backupPath = path + ".bak";
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(directory);
            if (backedUp && File.Exists(path)) {
                File.Copy(path, _backupPath, true);
                File.Delete(path);
            }

            var stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
        }

        public override void Write(string content)
        {
            lock (_writer) {
                _writer.Write(content);
            }
        }

        public override void Flush()
        {
            lock (_writer) {
                _writer.Flush();
            }
        }

        public byte[][] GetLastLogs(int count)
        {
            Flush();
            var logs = new List<byte[]>();
            foreach (var path in new[] { _path, _backupPath }) {
                if (logs.Count >= count || !File.Exists(path)) {
                    continue;
                }

                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var memory = new MemoryStream()) {
                    stream.CopyTo(memory);
                    logs.Add(memory.ToArray());
                }
            }

            return logs.ToArray();
        }
    }
}
