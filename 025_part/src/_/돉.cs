using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace 돛
{
    /// <summary>
    /// The file import worker of the core 돝 (its readable form is lornerex.NorvaBex.Core.ExportWorker):
    /// saved driver-card and vehicle-unit files wait in a queue until no new file came for ten
    /// seconds (or until the upload is finalized, or the queue holds over 64 MiB), then each is
    /// decoded by the evaluator 뎨 and stored with its driver card or vehicle as a download, and
    /// the driver or vehicle is marked for evaluation.
    /// </summary>
    internal class 돉 : bbBackgroundTask_ths
    {
        private const long MaxMemoryTransferBound = 64L * 1024L * 1024L;

        private readonly 돝 core;
        private readonly Queue<(FileData File, bool Rebuild)> queue = new();
        private long queuedBytes;
        private volatile int activeImports;
        private volatile int pendingFiles;
        private DateTime lastFileIndexed = DateTime.MinValue;

        public 돉(돝 core, bbAppProgress_ths progress = null) : base(nameof(돉), progress)
        {
            this.core = core;
        }

        /// <summary>Starts the worker; the task ends when the worker is cancelled.</summary>
        public Task RunAsync()
        {
            Run();
            return WaitAsync();
        }

        /// <summary>Queues a file (rebuild: a file already stored as a download, imported again).</summary>
        public Task 덷(FileData file, bool rebuild)
        {
            Interlocked.Increment(ref activeImports);
            try
            {
                lock (queue)
                {
                    queue.Enqueue((file, rebuild));
                    queuedBytes += file?.Bytes?.Length ?? 0;
                    lastFileIndexed = DateTime.UtcNow.AddSeconds(10);
                }
            }
            finally
            {
                Interlocked.Decrement(ref activeImports);
            }
            return Task.CompletedTask;
        }

        /// <summary>True while the queued files hold more than 64 MiB.</summary>
        public bool 덷()
        {
            lock (queue) return queuedBytes > MaxMemoryTransferBound;
        }

        /// <summary>Lets the queued files be imported right away.</summary>
        public void 돇()
        {
            lock (queue) lastFileIndexed = DateTime.UtcNow;
        }

        /// <summary>True while files are being added to the queue.</summary>
        public bool 돛() => activeImports > 0;

        /// <summary>The files queued or still waiting in the batch being imported.</summary>
        public Task<int> 돎()
        {
            lock (queue) return Task.FromResult(queue.Count + pendingFiles);
        }

        protected override async Task Work()
        {
            while (!IsCanceled)
            {
                List<(FileData File, bool Rebuild)> batch = null;
                lock (queue)
                {
                    bool settled = lastFileIndexed != DateTime.MinValue && DateTime.UtcNow >= lastFileIndexed;
                    if (queue.Count > 0 && (settled || queuedBytes > MaxMemoryTransferBound))
                    {
                        batch = new List<(FileData, bool)>(queue);
                        queue.Clear();
                        queuedBytes = 0;
                        pendingFiles = batch.Count;
                    }
                }

                if (batch != null)
                {
                    foreach (var (file, rebuild) in batch)
                    {
                        try
                        {
                            await Import(file, rebuild);
                            core.덷(file.FileName);
                        }
                        catch (Exception ex)
                        {
                            core.돎(file.FileName + ": " + ex.Message);
                            Progress.WriteError(file.FileName + ": " + ex.Message, d.hb.돏(), ConsoleColor.Red);
                        }
                        pendingFiles = pendingFiles - 1;
                    }
                }

                await Task.Delay(100);
            }
        }

        private async Task Import(FileData file, bool rebuild)
        {
            FileInfo info = core.dbd.덷(file, new 뎨.ep());
            using (mmConnection connection = await core.dbc.OpenConnectionAsync())
            {
                await connection.BeginTransactionAsync();
                try
                {
                    if (info.DriverCardFileInfo != null)
                    {
                        await ImportDriverFile(connection, info.DriverCardFileInfo, file, rebuild);
                    }
                    else if (info.VehicleFileInfo != null)
                    {
                        await ImportVehicleFile(connection, info.VehicleFileInfo, file, rebuild);
                    }
                    await connection.CommitAsync();
                }
                catch
                {
                    await connection.RollbackAsync();
                    throw;
                }
            }
        }

        private async Task ImportDriverFile(mmConnection connection, DriverCardFileInfo info, FileData file, bool rebuild)
        {
            string identity = info.CardInformations.CardIdentification.ToDriverIdentity();
            string fullCardNumber = info.CardInformations.CardIdentification.ToFullCardNumber();
            Driver driver = await core.dbc.DriverLoadWithDocuments(connection, identity) ?? new Driver { Identity = identity };
            DriverCard card = await core.dbc.DriverCardLoadAsync(connection, identity, fullCardNumber)
                ?? new DriverCard { FullCardNumber = fullCardNumber, CardInformations = info.CardInformations };
            if (card.LastCardDownload < info.LastCardDownload)
                card.LastCardDownload = info.LastCardDownload;
            if (!rebuild)
            {
                card.Downloads.Add(new DriverCard_Download
                {
                    FileHash = bbApp.Crypto.Sha1ToHex(file.Bytes),
                    FileName = Path.GetFileName(file.FileName),
                    LastCardDownload = info.LastCardDownload,
                    Data = file.Bytes
                });
            }
            driver.DriverCards.Add(card);
            await core.dbc.DriverSaveAsync(connection, driver, null);
            await core.SaveEvaluationStateAsync(connection, identity, DriverEvaluationState.waiting);
        }

        private async Task ImportVehicleFile(mmConnection connection, VehicleFileInfo info, FileData file, bool rebuild)
        {
            string vin = info.VIN;
            Vehicle vehicle = await core.dbc.VehicleLoadMetadataOnly(connection, vin) ?? info.Vehicle;
            if (!rebuild)
            {
                vehicle.Downloads.Add(new Vehicle_Download
                {
                    FileHash = bbApp.Crypto.Sha1ToHex(file.Bytes),
                    FileName = Path.GetFileName(file.FileName),
                    TimeEnd = info.LastVehicleDownload,
                    Data = file.Bytes
                });
            }
            await core.dbc.VehicleSave(connection, vehicle, null);
            VehicleEvaluation evaluation = await core.dbc.VehicleLoadEvaluationMetadata(connection, vehicle.Identity) ?? new VehicleEvaluation();
            evaluation.State = VehicleEvaluationState.waiting;
            await core.dbc.VehicleSaveEvaluationMetadata(connection, vehicle.Identity, evaluation);
        }
    }
}
