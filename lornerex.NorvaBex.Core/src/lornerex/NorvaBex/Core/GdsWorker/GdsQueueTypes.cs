using System.Collections.Generic;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

// The namespace GdsDataAggregator imports; it holds no type the aggregator uses (the group kind is 돛.ImportKind).
namespace lornerex.NorvaBex.API.Database.Define { }

namespace 돛
{
    /// <summary>A file waiting for import, with what its decoding found (the import worker ImportWorker queues it).</summary>
    internal class QueuedFile
    {
        public FileData GetData() => Data;

        public FileInfo GetInfo() => Info;

        // The readable import worker (ExportWorker) fills a queued file by name.
        public FileData Data { get; set; }
        public FileInfo Info { get; set; }
    }

    /// <summary>The queued files of one driver or vehicle, imported as one batch (rebuild: files already stored, imported again).</summary>
    internal class QueuedFileGroup
    {
        private readonly List<QueuedFile> files = new();
        private ImportKind kind;
        private string identity;
        private bool rebuild;

        public void SetKind(ImportKind value) => kind = value;

        public void SetIdentity(string value) => identity = value;

        public void SetRebuild(bool value) => rebuild = value;

        public string GetIdentity() => identity;

        public bool GetRebuild() => rebuild;

        public List<QueuedFile> GetFiles() => files;

        // The names the readable import worker (ExportWorker) reads.
        public ImportKind Kind => kind;
        public string Identity => identity;
        public bool Rebuild => rebuild;
        public List<QueuedFile> Files => files;
    }

    /// <summary>A group taken from the queue together with the data-processing lock held for its driver or vehicle.</summary>
    internal class ImportBatch
    {
        private QueuedFileGroup group;
        private mmLock processingLock;

        public void SetGroup(QueuedFileGroup value) => group = value;

        public void SetProcessingLock(mmLock value) => processingLock = value;

        // The names the readable import worker (ExportWorker) reads.
        public QueuedFileGroup Group => group;
        public mmLock Lease => processingLock;
    }
}
