using System.Threading.Tasks;
using lornerex.App;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The file import worker of the core 돝 under the names the core, its dashboard and the vehicle
    /// service call: the first commit's lornerex.NorvaBex.Core.ExportWorker does the work (a saved
    /// driver-card or vehicle-unit file is analysed and queued by driver or vehicle, then imported
    /// batch by batch; each imported driver or vehicle is queued for evaluation).
    /// </summary>
    internal class ImportWorker : lornerex.NorvaBex.Core.ExportWorker
    {
        public ImportWorker(돝 core, bbAppProgress_ths progress = null) : base(core, progress)
        {
        }

        /// <summary>Starts the worker; the task ends when the worker is cancelled.</summary>
        public Task RunAsync()
        {
            Run();
            return WaitAsync();
        }

        /// <summary>Decodes a file and queues it (rebuild: a file already stored as a download, imported again).</summary>
        public Task 덷(FileData file, bool rebuild) => QueueFile(file, rebuild);

        /// <summary>True while the queued files hold more than 64 MiB.</summary>
        public bool 덷() => IsOverMemoryBound;

        /// <summary>Lets the queued files be imported right away.</summary>
        public void 돇() => MarkFileIndexed();

        /// <summary>True while files are being decoded and queued.</summary>
        public bool 돛() => IsImportWorkActive;

        /// <summary>The files queued or still waiting in the batch being imported.</summary>
        public Task<int> 돎() => GetPendingCount();

        // The names the vehicle service (VehicleService.rec) calls.
        public bool IsBusy() => 돛();
        public Task Import(FileData file, bool rebuild) => 덷(file, rebuild);
        public void Finish() => 돇();
    }
}
