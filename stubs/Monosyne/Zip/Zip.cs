// Stand-in for the Monosyne game engine: zip archives read from a storage (over System.IO.Compression).
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;

namespace Monosyne.Zip
{
    /// <summary>A zip archive whose entries are opened by name.</summary>
    public class ZipArchive : IDisposable
    {
        private readonly System.IO.Compression.ZipArchive _archive;


        public ZipArchive(Stream stream)
        {
            _archive = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Read);
        }


        public Stream OpenStream(string name) => _archive.GetEntry(name)?.Open();

        public bool StreamExists(string name) => _archive.GetEntry(name) != null;

        public void DisposeIfNotNull() => Dispose();

        public void Dispose() => _archive.Dispose();

        /// <summary>The full names of the archive's entries ("dir/file", "dir/" for a folder).</summary>
        public IEnumerable<string> EntryNames => _archive.Entries.Select(e => e.FullName);
    }
}


namespace Monosyne.Zip.Linq
{
    internal static class Namespace
    {
    }
}
