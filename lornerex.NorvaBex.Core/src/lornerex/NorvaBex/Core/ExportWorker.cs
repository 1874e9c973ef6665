/*
 * Takes downloaded driver card and vehicle unit files, analyzes them and keeps them in a queue,
 * then imports them into the company database from a background loop. QueueFile analyzes each
 * file, enqueues it and pushes the import start time ten seconds ahead. Work waits until that time
 * has passed or the queued bytes exceed the memory bound, then dequeues one batch at a time for a
 * single driver or vehicle. Each batch may first be reset, then imported file by file, each in its
 * own connection and transaction. Afterwards the driver or vehicle is queued for reporting and
 * published. The helper instance, the pending counters and the start time are shared between
 * QueueFile and the loop.
 */
using lornerex.App;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using DriverCardFiles;
using TachographFiles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;
// The core's generation of the names this worker uses (the core runs it as 돛.ImportWorker, under the names the core calls).
using CoreService = 돛.돝;
using ExportHandler = 돛.IdentityLimitGuard;
using FileAnalyzer = 돛.뎨;
using ImportFileQueue = lornerex.NorvaBex.Core.GdsWorker.GdsDataAggregator;
using QueuedFile = 돛.QueuedFile;
using ImportBatch = 돛.ImportBatch;
using ImportKind = 돛.ImportKind;
using DriverCardFile = lornerex.NorvaBex.Cards.bbCardFileGen1;
using VehicleUnitFile = 돎.뎯;
using VehicleDataMerger = 돎.VuImporter;

namespace lornerex.NorvaBex.Core
{
    /// <summary>
    /// Background worker that imports queued driver card and vehicle unit files into the database.
    /// </summary>
    class ExportWorker : lornerex.App.bbBackgroundTask_ths
    {
        /// <summary>
        /// Reference to the parent CoreService instance.
        /// </summary>
        private CoreService Service;
        /// <summary>
        /// Queued bytes above which batches are imported without waiting for new files to settle.
        /// </summary>
        private const long MaxMemoryTransferBound = 64L * 1024L * 1024L;
        /// <summary>
        /// Background cooperative ExportHandler reference.
        /// </summary>
        private ExportHandler ExportHandler;
        /// <summary>
        /// Number of files currently being added to the queue.
        /// </summary>
        private volatile int ActiveImports;
        /// <summary>
        /// Number of files of the current batch that are not imported yet.
        /// </summary>
        private volatile int PendingFiles;
        /// <summary>
        /// Files waiting to be imported.
        /// </summary>
        private ImportFileQueue Queue = new ImportFileQueue();
        /// <summary>
        /// UTC time after which the queued files may be imported.
        /// </summary>
        private lornerex.App.Tools.bbDateTime_ths LastFileIndexed = new lornerex.App.Tools.bbDateTime_ths();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportWorker"/> class.
        /// </summary>
        /// <param name="service">Instance reference.</param>
        /// <param name="progress">Optional reporting instance.</param>
        public ExportWorker(CoreService service, lornerex.App.bbAppProgress_ths progress = null)
            : base(LanguageContent.WorkerExport.TypeName, progress)
        {
            // The service supplies the database, analyzer, archive folder, report queue and
            // synchronizer used by every other method, so it must be set before Work runs.
            Service = service;
        }
        /// <summary>
        /// Logs an info status message.
        /// </summary>
        /// <param name="msg">Message string.</param>
        public void WriteMessage(string msg)
        {
            // Each message goes both to the service log and to this worker's progress output.
            Service.WriteMessage(msg);
            base.Progress.WriteMessage(msg, ConsoleColor.White);
        }
        /// <summary>
        /// Logs an error status message.
        /// </summary>
        /// <param name="msg">Message string.</param>
        public void WriteError(string msg)
        {
            // Errors are logged by the service and also written to the progress output in red at
            // Error level.
            Service.WriteError(msg);
            base.Progress.WriteError(msg, LanguageContent.LogLevel.Error, ConsoleColor.Red);
        }
        /// <summary>
        /// Determines if the queued file volume exceeds the target bound.
        /// </summary>
        public bool IsOverMemoryBound
        {
            // The bound is 64 × 1024 × 1024 = 67,108,864 bytes. Above it, Work imports at once
            // instead of waiting for the start time.
            get { return Queue.GetQueuedBytes() > MaxMemoryTransferBound; }
        }
        /// <summary>
        /// Counts the files that are queued or still waiting in the current batch.
        /// </summary>
        /// <returns>Number of files not imported yet.</returns>
        public async Task<int> GetPendingCount()
        {
            // Adds the files still in the queue to those left in the batch being imported. For
            // example, 5 queued files plus a batch of 3 with one done gives 5 + 2 = 7.
            return await Queue.CountAsync() + PendingFiles;
        }
        /// <summary>
        /// Determines whether files are currently being added to the queue.
        /// </summary>
        public bool IsImportWorkActive
        {
            // ActiveImports is changed only with Interlocked, so calls to QueueFile running at the
            // same time are each counted.
            get { return ActiveImports > 0; }
        }
        /// <summary>
        /// Analyzes a downloaded file and adds it to the import queue.
        /// </summary>
        /// <param name="fileData">Raw file.</param>
        /// <param name="rebuild">True when the file is queued to rebuild existing data.</param>
        /// <returns>Task tracking completion.</returns>
        public async Task QueueFile(FileData fileData, bool rebuild = false)
        {
            // Counted before analysis starts, so IsImportWorkActive is already true while the file
            // is still being analyzed.
            Interlocked.Increment(ref ActiveImports);
            try
            {
                // Only the header information is analyzed here. Activities, events and places are
                // skipped because the full file is parsed again at import time.
                var options = new FileAnalyzer.Options { LoadActivities = false, LoadEvents = false, LoadPlaces = false };
                var file = new QueuedFile();
                // The analysis result supplies the driver identity, VIN, download time and file
                // names used later for grouping, importing and archiving.
                file.Info = Service.FileAnalyzer.Analyze(fileData, options);
                file.Data = fileData;
                // The rebuild flag travels with the queued file and comes back on the dequeued
                // batch group, where it selects the reset and rebuild path.
                await Queue.EnqueueAsync(file, rebuild);
                // Each queued file moves the start time to ten seconds from now. Files at t=0 and
                // t=5 s make the queue importable from t=15 s, so a burst of files is imported
                // together.
                LastFileIndexed.Value = DateTime.UtcNow.AddSeconds(10);
            }
            catch (Exception ex)
            {
                // A file that fails analysis or enqueueing is only logged and never reaches the
                // queue.
                WriteError($"Exception processing ICC index file {fileData.FileName}: {ex.Message}");
            }
            // Runs after both the success path and the catch, so the counter drops back once the
            // file has been handled.
            Interlocked.Decrement(ref ActiveImports);
        }
        /// <summary>
        /// Allows the queued files to be imported right away.
        /// </summary>
        public void MarkFileIndexed()
        {
            // Setting the start time to now makes the next check in Work fail the wait condition,
            // so the queue is imported without the ten second delay.
            LastFileIndexed.Value = DateTime.UtcNow;
        }
        /// <summary>
        /// Executes the import loop. Waits until no new files arrive or the queue grows too large, then imports one batch at a time.
        /// </summary>
        protected override async Task Work()
        {
            // The company ID is appended so that log lines from workers of different companies can
            // be told apart.
            base.Progress.WriteMessage(LanguageContent.TroubleshootExportWorker.ExportForCompany + Service.Database.CompanyID, ConsoleColor.White);
            while (!IsCanceled)
            {
                // Read once into a local, so the comparison below uses one value even if QueueFile
                // moves the time meanwhile.
                DateTime lastIndexed = LastFileIndexed.Value;
                // The loop waits while no start time is set (MinValue) or the start time lies in
                // the future. Passing the memory bound overrides both cases.
                if ((lastIndexed == DateTime.MinValue || DateTime.UtcNow < lastIndexed) && !IsOverMemoryBound)
                {
                    await Task.Delay(100);
                    continue;
                }

                // Cleared before dequeueing so GetPendingCount does not count a finished batch
                // again while the next one is taken from the queue.
                PendingFiles = 0;
                // A null batch means nothing could be dequeued for this database. That case resets
                // the helper below.
                ImportBatch batch = await Queue.DequeueAsync(Service.Database);
                if (batch != null)
                {
                    // The helper is created lazily for the first batch and kept for the following
                    // ones, so it can carry state across consecutive batches.
                    if (ExportHandler == null)
                        ExportHandler = new ExportHandler(Service);

                    // Set to the full file count before importing. The batch methods lower it by
                    // one per file, whether the file succeeded or failed.
                    PendingFiles = batch.Group.Files.Count;
                    if (batch.Group.Kind == ImportKind.Driver)
                    {
                        // Reporting and publishing happen only if at least one file of the batch
                        // committed. A batch where every file failed leaves the driver
                        // unpublished.
                        if (await ProcessDriverBatch(batch) > 0)
                        {
                            await Service.ReportQueue.QueueDriver(batch.Group.Identity);
                            // The report is queued before the identity is published, and both use
                            // the group identity rather than the identities read from the files.
                            await Service.Synchronizer.Drivers().Publish(batch.Group.Identity);
                        }
                    }
                    // The kind is checked separately from the driver case. A batch is handled by
                    // at most one branch, since a group has a single kind.
                    if (batch.Group.Kind == ImportKind.Vehicle)
                    {
                        if (await ProcessVehicleBatch(batch) > 0)
                        {
                            await Service.ReportQueue.QueueVehicle(batch.Group.Identity);
                            await Service.Synchronizer.Vehicles().Publish(batch.Group.Identity);
                        }
                    }
                }
                else
                {
                    // Once the queue is empty the helper is dropped, so the next burst of files
                    // starts with a new instance.
                    ExportHandler = null;
                }
                // This pause also follows an empty dequeue, so an idle but ready queue is polled
                // about ten times per second.
                await Task.Delay(100);
            }
            // Reached only after cancellation ends the loop. A batch already in progress finishes
            // first.
            base.Progress.WriteMessage(LanguageContent.TroubleshootExportWorker.ExportShutDown + Service.Database.CompanyID, ConsoleColor.White);
        }
        /// <summary>
        /// Stores the raw file in the monthly archive folder of the company, unless it is already there.
        /// </summary>
        private async Task ArchiveFile(FileInfo info, FileData data)
        {
            // With no archive folder configured, archiving is skipped entirely.
            if (Service.GetArchiveFolder() == null)
                return;

            try
            {
                if (info.DriverCardFileInfo != null)
                {
                    DateTime download = info.DriverCardFileInfo.LastCardDownload;
                    // Files are grouped as archive root / company ID / driver folder / year /
                    // month, using the card's last download time rather than the current date.
                    string folder = Path.Combine(Service.GetArchiveFolder(), Service.Database.CompanyID, LanguageContent.Archive.DriverFolder,
                        download.Year.ToString(), download.Month.ToString(LanguageContent.Archive.MonthFormat));
                    Directory.CreateDirectory(folder);
                    string path = Path.Combine(folder, info.DriverCardFileInfo.FileName);
                    // An existing file of the same name is never overwritten, so archiving the
                    // same download twice writes it once.
                    if (!File.Exists(path))
                        await File.WriteAllBytesAsync(path, data.Bytes);
                }
                // Checked independently of the driver case, so an analysis result carrying both
                // kinds of info would be archived in both folders.
                if (info.VehicleFileInfo != null)
                {
                    DateTime download = info.VehicleFileInfo.LastVehicleDownload;
                    string folder = Path.Combine(Service.GetArchiveFolder(), Service.Database.CompanyID, LanguageContent.Archive.VehicleFolder,
                        download.Year.ToString(), download.Month.ToString(LanguageContent.Archive.MonthFormat));
                    Directory.CreateDirectory(folder);
                    string path = Path.Combine(folder, info.VehicleFileInfo.FileName);
                    if (!File.Exists(path))
                        await File.WriteAllBytesAsync(path, data.Bytes);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Clears the imported card insertions and odometer values of a driver before the files are imported again.
        /// </summary>
        private async Task ResetDriver(string identity)
        {
            // The reset runs in its own transaction, committed before any file of the batch is
            // imported. A failed reset is logged and the batch is still imported.
            using (mmConnection conn = await Service.Database.OpenConnectionAsync())
            {
                try
                {
                    await conn.BeginTransactionAsync();
                    Driver driver = await Service.Database.DriverLoadWithDocuments(conn, identity);
                    // An unknown driver has nothing to reset, so the empty transaction is rolled
                    // back.
                    if (driver == null)
                    {
                        await conn.RollbackAsync();
                        return;
                    }

                    // A driver without stored data gets an empty one, so the save below still runs
                    // with no sources.
                    driver.DriverData = await Service.Database.DriverLoadData(conn, identity) ?? new DriverData();
                    foreach (DriverDataSource source in driver.DriverData.Sources)
                    {
                        // The vehicle list is copied before source.Clear() and added back
                        // afterwards, so the vehicle entries survive while their card insertions
                        // and odometer values are emptied.
                        var vehicles = new List<DriverDataVehicle>(source.Vehicles);
                        source.Clear();
                        foreach (DriverDataVehicle vehicle in vehicles)
                        {
                            vehicle.CardInsertionsInternal.Dictionary.Clear();
                            vehicle.OdometerValuesInternal.Dictionary.Clear();
                        }
                        source.Vehicles.AddRange(vehicles);
                    }

                    // Saving the cleared data before commit means the following imports merge into
                    // empty collections instead of adding to old values.
                    await Service.Database.DriverSaveAsync(conn, driver, null);
                    await conn.CommitAsync();
                    WriteMessage(LanguageContent.TroubleshootExportWorker.DriverReset + identity);
                }
                catch (Exception ex)
                {
                    await conn.RollbackAsync();
                    WriteError(LanguageContent.TroubleshootExportWorker.DriverResetFailed + identity + ": " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Clears the imported data of a vehicle before the files are imported again.
        /// </summary>
        private async Task ResetVehicle(string vin)
        {
            using (mmConnection conn = await Service.Database.OpenConnectionAsync())
            {
                try
                {
                    await conn.BeginTransactionAsync();
                    // Only the metadata is loaded first. Data is loaded only for a known vehicle,
                    // and either one missing ends the reset without changes.
                    Vehicle vehicle = await Service.Database.VehicleLoadMetadataOnly(conn, vin);
                    VehicleData data = vehicle != null ? await Service.Database.VehicleLoadData(conn, vin) : null;
                    if (vehicle == null || data == null)
                    {
                        await conn.RollbackAsync();
                        return;
                    }

                    // Resetting the last download to MinValue makes any file imported next count
                    // as newer.
                    data.LastVehicleDownload = DateTime.MinValue;
                    data.Companies.Clear();
                    // Events, faults and technical data are replaced with new empty objects, while
                    // the keyed collections are cleared in place.
                    data.EventsAndFaults = new VehicleEventsAndFaults();
                    data.TechnicalData = new VehicleTechnicalData();
                    data.DriverActivitiesInternal.Dictionary.Clear();
                    data.CoDriverActivitiesInternal.Dictionary.Clear();
                    data.SpecificConditionsInternal.Dictionary.Clear();
                    data.GNSSPositionsInternal.Dictionary.Clear();
                    data.NationsAndRegionsInternal.Dictionary.Clear();
                    data.OdometerValuesInternal.Dictionary.Clear();
                    data.LoadUnloadOperationsInternal.Dictionary.Clear();
                    data.DownloadedPeriodsInternal.Items.Clear();
                    // The card list itself is kept. Only each card's slot insertions and work
                    // periods are emptied.
                    foreach (VehicleCard card in data.Cards)
                    {
                        card.DriverSlotCardInsertionsInternal.Items.Clear();
                        card.CoDriverSlotCardInsertionsInternal.Items.Clear();
                        card.WorkPeriodsInternal.Dictionary.Clear();
                    }
                    // The cleared data is attached to the vehicle because VehicleSave receives the
                    // vehicle, not the data.
                    vehicle.VehicleData = data;

                    await Service.Database.VehicleSave(conn, vehicle, null);
                    await conn.CommitAsync();
                    WriteMessage(LanguageContent.TroubleshootExportWorker.VehicleReset + vin);
                }
                catch (Exception ex)
                {
                    await conn.RollbackAsync();
                    WriteError(LanguageContent.TroubleshootExportWorker.VehicleResetFailed + vin + ": " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Imports a driver card file into the driver it belongs to.
        /// </summary>
        private async Task ImportDriverFile(mmConnection conn, FileInfo info, FileData data, DriverCardFile cardFile = null, bool rebuild = false)
        {
            // Callers in this class pass null, so the file is parsed from its stored bytes here.
            if (cardFile == null)
            {
                using (var stream = new MemoryStream(data.Bytes))
                {
                    // The cast yields null when the bytes parse as some other tachograph file
                    // type. The exception thrown then makes the batch loop roll back and log this
                    // file.
                    cardFile = TachographFileReader.Read(stream) as DriverCardFile;
                }
                if (cardFile == null)
                    throw new Exception(LanguageContent.TroubleshootExportWorker.DriverCardUnreadable);
            }

            var cardInformations = info.DriverCardFileInfo.CardInformations;
            // The driver identity and the full card number are both derived from the card
            // identification. The first finds the driver, the second finds the card.
            string identity = cardInformations.CardIdentification.ToDriverIdentity();
            string fullCardNumber = cardInformations.CardIdentification.ToFullCardNumber();
            // The helper is asked to prepare the driver only on normal imports, inside the file's
            // transaction.
            if (!rebuild && ExportHandler != null)
                await ExportHandler.PrepareDriver(conn, identity);

            Driver driver = await Service.Database.DriverLoadWithDocuments(conn, identity);
            if (driver != null)
            {
                var holder = cardInformations.CardHolder;
                // For a known driver, card holder data only fills fields that are still empty. A
                // birth date before 1900 counts as unset, and so does the default nation.
                if (driver.PersonalInformation.FullName.FirstName == null)
                    driver.PersonalInformation.FullName.FirstName = holder.FirstName;
                if (driver.PersonalInformation.FullName.Surname == null)
                    driver.PersonalInformation.FullName.Surname = holder.Surname;
                if (driver.PersonalInformation.DateOfBirth < new DateTime(1900, 1, 1))
                    driver.PersonalInformation.DateOfBirth = holder.BirthDate;
                if (driver.DrivingLicenseInfo.DrivingLicenseNumber == null)
                    driver.DrivingLicenseInfo.DrivingLicenseNumber = holder.DrivingLicenseInfo.DrivingLicenseNumber;
                if (driver.DrivingLicenseInfo.DrivingLicenseIssuingAuthority == null)
                    driver.DrivingLicenseInfo.DrivingLicenseIssuingAuthority = holder.DrivingLicenseInfo.DrivingLicenseIssuingAuthority;
                if (driver.DrivingLicenseInfo.DrivingLicenseIssuingNation == default(Nation))
                    driver.DrivingLicenseInfo.DrivingLicenseIssuingNation = holder.DrivingLicenseInfo.DrivingLicenseIssuingNation;
            }
            else
            {
                // A driver not yet in the database is built from the card file itself.
                driver = cardFile.CreateDriver();
            }

            DriverCard card = await Service.Database.LoadDriverCard(conn, identity, fullCardNumber);
            if (card == null)
            {
                card = new DriverCard();
                card.FullCardNumber = fullCardNumber;
                // A card seen for the first time gets its number and card information from the
                // file. A known card keeps its stored information.
                card.CardInformations = cardFile.GetCardInformations();
            }
            // The last download time only moves forward. Importing an older file after a newer one
            // leaves the newer time in place.
            if (card.LastCardDownload < info.DriverCardFileInfo.LastCardDownload)
                card.LastCardDownload = info.DriverCardFileInfo.LastCardDownload;

            // On a rebuild no download record is added and the file is not archived. Only a normal
            // import stores the SHA-1 hash, the bare file name and the raw bytes.
            if (!rebuild)
            {
                var download = new DriverCard_Download();
                download.FileHash = bbApp.Crypto.Sha1ToHex(data.Bytes);
                download.FileName = Path.GetFileName(data.FileName);
                download.LastCardDownload = info.DriverCardFileInfo.LastCardDownload;
                download.Data = data.Bytes;
                card.Downloads.Add(download);
            }
            driver.DriverCards.Add(card);

            // The card's activity data is merged into the driver before saving, through the same
            // connection and transaction.
            await DriverDataMerger.MergeAsync(Service.Database, conn, driver, cardFile);
            driver.DriverData.BuildVersion = 2;
            await Service.Database.DriverSaveAsync(conn, driver, null);
            // The driver's evaluation state is set back to its default value in the same
            // transaction, so new data is evaluated again.
            await Service.SetEvaluationState(conn, driver.Identity, default(DriverEvaluationState));

            if (!rebuild)
                await ArchiveFile(info, data);

            WriteMessage(LanguageContent.TroubleshootExportWorker.DriverFileImported + data.FileName);
        }
        /// <summary>
        /// Imports a driver batch file by file, each in its own transaction.
        /// </summary>
        /// <returns>Number of files imported.</returns>
        private async Task<int> ProcessDriverBatch(ImportBatch batch)
        {
            // Counts committed files only. The return value decides whether the driver is reported
            // and published.
            int imported = 0;
            try
            {
                base.Progress.WriteMessage(LanguageContent.TroubleshootExportWorker.DriverBatch + batch.Group.Identity, ConsoleColor.White);
                // A rebuild clears the driver once before the first file, not once per file.
                if (batch.Group.Rebuild)
                    await ResetDriver(batch.Group.Identity);

                foreach (QueuedFile file in batch.Group.Files)
                {
                    // Each file gets its own connection and transaction, so one bad file rolls
                    // back only its own changes and the rest of the batch still imports.
                    using (mmConnection conn = await Service.Database.OpenConnectionAsync())
                    {
                        try
                        {
                            await conn.BeginTransactionAsync();
                            base.Progress.WriteMessage(LanguageContent.TroubleshootExportWorker.ImportingFile + file.Info.Filename, ConsoleColor.White);
                            await ImportDriverFile(conn, file.Info, file.Data, null, batch.Group.Rebuild);
                            await conn.CommitAsync();
                            // The helper is told about the import only after commit, so a rolled
                            // back file is never reported to it.
                            ExportHandler?.DriverImported(batch.Group.Identity);
                            imported++;
                        }
                        catch (Exception ex)
                        {
                            await conn.RollbackAsync();
                            WriteError(LanguageContent.TroubleshootExportWorker.ImportingFile + file.Info.Filename + ": " + ex.Message);
                        }
                        // Lowered after success or failure alike, so GetPendingCount reaches zero
                        // when the batch ends.
                        PendingFiles = PendingFiles - 1;
                    }
                }
            }
            finally
            {
                // The lease is released in finally, so even an exception outside the per-file
                // handlers gives the batch back.
                await batch.Lease.DisposeAsync();
            }
            return imported;
        }
        /// <summary>
        /// Imports a vehicle unit file into the vehicle it belongs to.
        /// </summary>
        private async Task ImportVehicleFile(mmConnection conn, FileInfo info, FileData data, VehicleUnitFile unitFile = null, bool rebuild = false)
        {
            if (unitFile == null)
            {
                // The unit file is parsed from the stored bytes. A parse failure throws and is
                // caught by the batch loop.
                unitFile = new VehicleUnitFile();
                using (var stream = new MemoryStream(data.Bytes))
                {
                    unitFile.Load(stream);
                }
            }

            string vin = info.VehicleFileInfo.VIN;
            if (!rebuild && ExportHandler != null)
                await ExportHandler.PrepareVehicle(conn, vin);

            // Vehicles are looked up by the VIN from the analysis, not by the identification
            // inside the file.
            Vehicle vehicle = await Service.Database.VehicleLoadMetadataOnly(conn, vin);
            if (vehicle != null)
            {
                var fileIdentification = info.VehicleFileInfo.Vehicle.Identification;
                // Unlike the driver path, file values replace stored identification values, except
                // null values, the unknown-value marker and the default nation.
                if (fileIdentification.VehicleIdentificationNumber != null && fileIdentification.VehicleIdentificationNumber != LanguageContent.TroubleshootExportWorker.UnknownVehicleValue)
                    vehicle.Identification.VehicleIdentificationNumber = fileIdentification.VehicleIdentificationNumber;
                if (fileIdentification.VehicleRegistrationNation != default(Nation))
                    vehicle.Identification.VehicleRegistrationNation = fileIdentification.VehicleRegistrationNation;
                if (fileIdentification.VehicleRegistrationNumber != null && fileIdentification.VehicleRegistrationNumber != LanguageContent.TroubleshootExportWorker.UnknownVehicleValue)
                    vehicle.Identification.VehicleRegistrationNumber = fileIdentification.VehicleRegistrationNumber;
            }
            else
            {
                // For a new vehicle, the vehicle object built during analysis is saved as the new
                // record.
                vehicle = info.VehicleFileInfo.Vehicle;
            }

            if (!rebuild)
            {
                var download = new Vehicle_Download();
                download.FileHash = bbApp.Crypto.Sha1ToHex(data.Bytes);
                download.FileName = Path.GetFileName(data.FileName);
                // The vehicle's last download time is stored as the end time of the download
                // record.
                download.TimeEnd = info.VehicleFileInfo.LastVehicleDownload;
                download.Data = data.Bytes;
                vehicle.Downloads.Add(download);
            }

            // Merging, saving and resetting the evaluation state all use the caller's transaction,
            // so they commit or roll back together.
            await VehicleDataMerger.MergeAsync(Service.Database, conn, vehicle, unitFile);
            await Service.Database.VehicleSave(conn, vehicle, null);
            await Service.SetEvaluationState(conn, vehicle.Identity, default(VehicleEvaluationState));

            if (!rebuild)
                await ArchiveFile(info, data);

            WriteMessage(LanguageContent.TroubleshootExportWorker.VehicleFileImported + data.FileName);
        }
        /// <summary>
        /// Imports a vehicle batch file by file, each in its own transaction.
        /// </summary>
        /// <returns>Number of files imported.</returns>
        private async Task<int> ProcessVehicleBatch(ImportBatch batch)
        {
            // Same flow as the driver batch: an optional reset, then one transaction per file,
            // then the lease is released in finally.
            int imported = 0;
            try
            {
                base.Progress.WriteMessage(LanguageContent.TroubleshootExportWorker.VehicleBatch + batch.Group.Identity, ConsoleColor.White);
                // A failed vehicle reset is logged inside ResetVehicle and does not stop the files
                // from importing.
                if (batch.Group.Rebuild)
                    await ResetVehicle(batch.Group.Identity);

                foreach (QueuedFile file in batch.Group.Files)
                {
                    using (mmConnection conn = await Service.Database.OpenConnectionAsync())
                    {
                        try
                        {
                            await conn.BeginTransactionAsync();
                            base.Progress.WriteMessage(LanguageContent.TroubleshootExportWorker.ImportingFile + file.Info.Filename, ConsoleColor.White);
                            await ImportVehicleFile(conn, file.Info, file.Data, null, batch.Group.Rebuild);
                            await conn.CommitAsync();
                            // Reported to the helper only after the commit has succeeded.
                            ExportHandler?.VehicleImported(batch.Group.Identity);
                            imported++;
                        }
                        catch (Exception ex)
                        {
                            await conn.RollbackAsync();
                            WriteError(LanguageContent.TroubleshootExportWorker.ImportingFile + file.Info.Filename + ": " + ex.Message);
                        }
                        // Lowered once per file whatever its outcome, keeping GetPendingCount in
                        // step with the loop.
                        PendingFiles = PendingFiles - 1;
                    }
                }
            }
            finally
            {
                await batch.Lease.DisposeAsync();
            }
            // The committed file count decides in Work whether the vehicle is queued for reporting
            // and published.
            return imported;
        }
    }
}
