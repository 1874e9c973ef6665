using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.GdsWorker;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace 돛
{
    /// <summary>
    /// The file import worker of the core 돝 (its readable form is lornerex.NorvaBex.Core.ExportWorker):
    /// a saved driver-card or vehicle-unit file is decoded by the evaluator 뎨 and queued in the
    /// GdsDataAggregator by driver or vehicle; once no new file came for ten seconds (or the
    /// upload is finalized, or the queue holds over 64 MiB) the groups are imported one at a time
    /// under the driver's or vehicle's data-processing lock: each file is stored with its card or
    /// vehicle as a download, and the driver or vehicle is marked for evaluation.
    /// </summary>
    internal class 돉 : bbBackgroundTask_ths
    {
        private const long MaxMemoryTransferBound = 64L * 1024L * 1024L;

        private readonly 돝 core;
        private readonly GdsDataAggregator queue = new();
        private volatile int activeImports;
        private volatile int pendingFiles;
        /// <summary>The driver and vehicle count check, kept across batches until the queue runs empty.</summary>
        private IdentityLimitGuard limits;
        private long lastFileIndexedTicks = DateTime.MinValue.Ticks;

        public 돉(돝 core, bbAppProgress_ths progress = null) : base(nameof(돉), progress)
        {
            this.core = core;
        }

        private DateTime LastFileIndexed
        {
            get => new DateTime(Interlocked.Read(ref lastFileIndexedTicks), DateTimeKind.Utc);
            set => Interlocked.Exchange(ref lastFileIndexedTicks, value.Ticks);
        }

        /// <summary>Starts the worker; the task ends when the worker is cancelled.</summary>
        public Task RunAsync()
        {
            Run();
            return WaitAsync();
        }

        /// <summary>Decodes a file and queues it (rebuild: a file already stored as a download, imported again).</summary>
        public async Task 덷(FileData file, bool rebuild)
        {
            Interlocked.Increment(ref activeImports);
            try
            {
                FileInfo info = core.dbd.덷(file, new 뎨.ep());
                await queue.AddAsync(new 덱(file, info), rebuild);
                LastFileIndexed = DateTime.UtcNow.AddSeconds(10);
            }
            catch (Exception ex)
            {
                core.돎(file?.FileName + ": " + ex.Message);
                Progress.WriteError(file?.FileName + ": " + ex.Message, d.hb.돏(), ConsoleColor.Red);
            }
            finally
            {
                Interlocked.Decrement(ref activeImports);
            }
        }

        /// <summary>True while the queued files hold more than 64 MiB.</summary>
        public bool 덷() => queue.TotalBytes > MaxMemoryTransferBound;

        /// <summary>Lets the queued files be imported right away.</summary>
        public void 돇() => LastFileIndexed = DateTime.UtcNow;

        /// <summary>True while files are being decoded and queued.</summary>
        public bool 돛() => activeImports > 0;

        /// <summary>The files queued or still waiting in the batch being imported.</summary>
        public async Task<int> 돎() => await queue.CountAsync() + pendingFiles;

        // The names the vehicle service (VehicleService.rec) calls.
        public bool IsBusy() => 돛();
        public Task Import(FileData file, bool rebuild) => 덷(file, rebuild);
        public void Finish() => 돇();

        protected override async Task Work()
        {
            while (!IsCanceled)
            {
                DateTime lastIndexed = LastFileIndexed;
                if ((lastIndexed == DateTime.MinValue || DateTime.UtcNow < lastIndexed) && !덷())
                {
                    await Task.Delay(100);
                    continue;
                }

                pendingFiles = 0;
                뎋 batch = await queue.TakeNextAsync(core.dbc);
                if (batch != null)
                {
                    limits ??= new IdentityLimitGuard(core);
                    try
                    {
                        뎎 group = batch.돛();
                        pendingFiles = group.돇().Count;
                        foreach (덱 item in group.돇())
                        {
                            await Import(group, item);
                            pendingFiles = pendingFiles - 1;
                        }
                    }
                    finally
                    {
                        await batch.돇().DisposeAsync();
                    }
                }
                else
                {
                    // An empty queue drops the check, so the next batch counts from the database anew.
                    limits = null;
                }

                await Task.Delay(100);
            }
        }

        /// <summary>Imports one file in its own transaction, so one bad file is rolled back alone.</summary>
        private async Task Import(뎎 group, 덱 item)
        {
            FileData file = item.덷();
            using (mmConnection connection = await core.dbc.OpenConnectionAsync())
            {
                try
                {
                    await connection.BeginTransactionAsync();
                    bool driver = group.돎() == 덼.덷;
                    // A new driver or vehicle beyond the licence's count is refused (not on a rebuild).
                    if (!group.돛() && limits != null)
                    {
                        if (driver) await limits.CheckDriverAsync(connection, group.덷());
                        else await limits.CheckVehicleAsync(connection, group.덷());
                    }
                    if (driver)
                        await ImportDriverFile(connection, item.돎().DriverCardFileInfo, file, group.돛());
                    else
                        await ImportVehicleFile(connection, item.돎().VehicleFileInfo, file, group.돛());
                    await connection.CommitAsync();
                    if (driver) limits?.AddDriver(group.덷());
                    else limits?.AddVehicle(group.덷());
                    core.덷(file.FileName);
                }
                catch (Exception ex)
                {
                    await connection.RollbackAsync();
                    core.돎(file.FileName + ": " + ex.Message);
                    Progress.WriteError(file.FileName + ": " + ex.Message, d.hb.돏(), ConsoleColor.Red);
                }
            }
        }

        private async Task ImportDriverFile(mmConnection connection, DriverCardFileInfo info, FileData file, bool rebuild)
        {
            string identity = info.CardInformations.CardIdentification.ToDriverIdentity();
            string fullCardNumber = info.CardInformations.CardIdentification.ToFullCardNumber();
            // The card's activities go into the driver's data (a file that reads as no driver card is refused).
            var cardFile = lornerex.NorvaBex.Mishmash.bbCardFile.Parse(new MemoryStream(file.Bytes)) as lornerex.NorvaBex.Cards.bbCardFileGen1
                ?? throw new InvalidDataException(file.FileName);
            Driver driver = await core.dbc.DriverLoadWithDocuments(connection, identity);
            if (driver != null) driver.DriverData = await core.dbc.DriverLoadData(connection, identity) ?? new DriverData();
            driver ??= cardFile.Card.뎜();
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
            DriverCardData.Merge(driver.DriverData ??= new DriverData(), cardFile.Card, fullCardNumber, info.LastCardDownload);
            await core.dbc.DriverSaveAsync(connection, driver, null);
            await core.SaveEvaluationStateAsync(connection, identity, DriverEvaluationState.waiting);
        }

        private async Task ImportVehicleFile(mmConnection connection, VehicleFileInfo info, FileData file, bool rebuild)
        {
            Vehicle vehicle = await core.dbc.VehicleLoadMetadataOnly(connection, info.Vehicle.Identity) ?? info.Vehicle;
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
            // The download's identification, activities and technical data go into the vehicle's data.
            var unitFile = new global::돎.뎯();
            unitFile.돇(new MemoryStream(file.Bytes));
            await global::돎.덴.MergeAsync(core.dbc, connection, vehicle, unitFile);
            await core.dbc.VehicleSave(connection, vehicle, null);
            VehicleEvaluation evaluation = await core.dbc.VehicleLoadEvaluationMetadata(connection, vehicle.Identity) ?? new VehicleEvaluation();
            evaluation.State = VehicleEvaluationState.waiting;
            await core.dbc.VehicleSaveEvaluationMetadata(connection, vehicle.Identity, evaluation);
        }
    }
}
