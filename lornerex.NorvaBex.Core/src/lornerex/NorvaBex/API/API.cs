/*
 * Wraps the database for the older core. Every public call runs one job through Run, which opens
 * its own connection, wraps writing jobs in a transaction that it commits after the job, and
 * returns any exception as the Error half of the tuple instead of throwing. Lookups go through
 * Found, so a missing driver, vehicle, company, user or message becomes a KeyNotFoundException
 * carrying the key. Files live under Database.MediaPath and every name is checked by MediaFile
 * first; documents pair such a file with a row in the object store, and message handlings are rows
 * of ContextTable keyed by message identity and license plate.
 */
using System.Text.Json;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API
{
    /// <summary>
    /// The older database API (API_DATABASE.API) the older core's jobs call: each call is one job
    /// on its own connection of the company database, answered as (Error, Result): the failure (null
    /// when there was none) and the result.
    /// </summary>
    public class API
    {
        /// <summary>The ending of the names of the files the API keeps.</summary>
        public const string mediaSuffix = ".media";

        /// <summary>The older core's table of message handlings (see 돝's context load).</summary>
        internal const string ContextTable = "Context_Message_A";

        /// <summary>
        /// The only state of the API. Every call draws its connection, paths, folder and company
        /// identity from it.
        /// </summary>
        public API_DATABASE Database { get; }

        internal API(API_DATABASE database)
        {
            Database = database;
        }

        /// <summary>
        /// The connection is disposed when the job ends. With write set, a transaction begins
        /// before the job and is committed only if the job returns, so an exception skips the
        /// commit. Any exception, whether from opening, from the job or from the commit, comes back
        /// as (e, default), so callers must check Error before using Result.
        /// </summary>
        private async Task<(Exception Error, T Result)> Run<T>(Func<mmConnection, Task<T>> job, bool write = false)
        {
            try
            {
                using var con = await Database.OpenConnectionAsync();
                if (write) await con.BeginTransactionAsync();
                var r = await job(con);
                if (write) await con.CommitAsync();
                return (null, r);
            }
            catch (Exception e)
            {
                return (e, default);
            }
        }

        /// <summary>
        /// Throws with the looked-up key as the message, which Run turns into the Error of the
        /// call.
        /// </summary>
        private static T Found<T>(T value, string what) where T : class
            => value ?? throw new KeyNotFoundException(what);

        #region Drivers and vehicles

        /// <summary>The driver with its data, in the form an evaluation takes (its own regulations).</summary>
        public Task<(Exception Error, DriverEvaluationExport Result)> driver_get(string personalID) => Run(async con =>
        {
            // A missing driver fails the call. Missing data becomes an empty DriverData, and null
            // regulations become a new empty set. EvaluationTime is the UTC time of the call.
            var driver = Found(await Database.DriverLoadMetadataOnly(con, personalID), personalID);
            var data = await Database.DriverLoadData(con, personalID) ?? new DriverData();
            return new DriverEvaluationExport
            {
                Driver = driver,
                Data = new DriverEvaluationExportData { Sources = data.Sources.Select(DriverEvaluationExportSource.FromSource).ToList() },
                EvaluationTime = DateTime.UtcNow,
                Regulations = driver.Regulations ?? new()
            };
        });

        /// <summary>
        /// The personalID argument overwrites the driver's own PersonID, also on the caller's
        /// object, before the upsert. The save runs inside a transaction.
        /// </summary>
        public Task<(Exception Error, bool Result)> driver_set(string personalID, Driver driver) => Run(async con =>
        {
            driver.PersonID = personalID;
            await Database.DriverSaveAsync(con, driver, mmSaveOptions.Upsert);
            return true;
        }, true);

        /// <summary>The vehicle with its data and evaluation.</summary>
        public Task<(Exception Error, Vehicle Result)> vehicle_get(string licensePlate) => Run(async con =>
        {
            // A missing vehicle fails the call. VehicleData is used as loaded, while a missing
            // evaluation is replaced by a new empty one.
            var vehicle = Found(await Database.VehicleLoadMetadataOnly(con, licensePlate), licensePlate);
            vehicle.VehicleData = await Database.VehicleLoadData(con, licensePlate);
            vehicle.Evaluation = await Database.VehicleLoadEvaluation(con, licensePlate) ?? new VehicleEvaluation();
            return vehicle;
        });

        #endregion

        #region Company

        public Task<(Exception Error, CompanyDetails Result)> company_description_get() => Run(async con =>
        {
            // Loads the company named by Database.CompanyID and copies only the listed fields;
            // null default regulations become a new empty set.
            var company = Found(await Database.CompanyLoad(con, Database.CompanyID), Database.CompanyID);
            return new CompanyDetails
            {
                Name = company.Name,
                CountryCode = company.CountryCode,
                TaxNumber = company.TaxNumber,
                VATNumber = company.VATNumber,
                Address = company.Address,
                Phone = company.Phone,
                Email = company.Email,
                DefaultRegulations = company.DefaultRegulations ?? new()
            };
        });

        /// <summary>The company details as the text of their file.</summary>
        public string CompanyDetailsText(CompanyDetails data) => JsonSerializer.Serialize(data);

        /// <summary>
        /// A missing user fails the call through Found.
        /// </summary>
        public Task<(Exception Error, CompanyUser Result)> companyuser_get(string personalID)
            => Run(async con => Found(await Database.UserLoad(con, personalID), personalID));

        /// <summary>
        /// Runs without a transaction and returns whatever SettingLoad yields.
        /// </summary>
        public Task<(Exception Error, SettingRecord Result)> cfg_get(SettingScope target, string path, string key)
            => Run(con => Database.SettingLoad(con, target, path, key));

        public Task<(Exception Error, bool Result)> cfg_set(SettingScope target, string path, SettingRecord value) => Run(async con =>
        {
            await Database.SettingSave(con, target, path, value);
            return true;
        }, true);

        /// <summary>
        /// Read without a transaction; holidays_set saves inside one.
        /// </summary>
        public Task<(Exception Error, Holidays Result)> holidays_get() => Run(con => Database.HolidaysLoad(con));

        public Task<(Exception Error, bool Result)> holidays_set(Holidays holidays) => Run(async con =>
        {
            await Database.HolidaysSave(con, holidays);
            return true;
        }, true);

        #endregion

        #region Files and documents

        /// <summary>
        /// Rejects null or blank names and any name that is not its own file name. For example,
        /// "../x.media" gives "x.media", which differs, so it is refused. Only names directly
        /// inside MediaPath reach the file system.
        /// </summary>
        private string MediaFile(string mediaId)
        {
            if (string.IsNullOrWhiteSpace(mediaId) || mediaId != Path.GetFileName(mediaId))
                throw new ArgumentException(mediaId, nameof(mediaId));
            return Path.Combine(Database.MediaPath, mediaId);
        }

        /// <summary>
        /// A bad name or a missing file throws inside the job, so the call returns that exception
        /// as its Error.
        /// </summary>
        public Task<(Exception Error, FileData Result)> file_load(string mediaId)
            => Run(async con => new FileData(mediaId, await File.ReadAllBytesAsync(MediaFile(mediaId))));

        public Task<(Exception Error, FileSaveResult Result)> file_save(FileData file) => Run(async con =>
        {
            // Null input and oversize content come back as results, not as exceptions. Both checks
            // run before the name is checked, so a bad name with valid bytes returns an
            // ArgumentException as the Error.
            if (file?.Bytes == null) return FileSaveResult.Error;
            if (file.Bytes.LongLength > FileLimits.MaxFileBytes) return FileSaveResult.FileTooLarge;
            var path = MediaFile(file.FileName);
            Directory.CreateDirectory(Database.MediaPath);
            // Creates or overwrites the file. This call does not open a transaction.
            await File.WriteAllBytesAsync(path, file.Bytes);
            return FileSaveResult.Success;
        });

        /// <summary>Keeps the content as a file and the document naming it among the company's documents.</summary>
        public Task<(Exception Error, DriverDocument Result)> cache_add_text_entry(string content, DriverDocument doc)
            => cache_add_binary_entry(System.Text.Encoding.UTF8.GetBytes(content ?? ""), doc);

        public Task<(Exception Error, DriverDocument Result)> cache_add_binary_entry(byte[] data, DriverDocument doc) => Run(async con =>
        {
            // An empty Identity is replaced on the caller's document by 32 hex digits plus
            // mediaSuffix, for example "3f2a…9c.media".
            if (string.IsNullOrEmpty(doc.Identity)) doc.Identity = $"{Guid.NewGuid():N}{mediaSuffix}";
            Directory.CreateDirectory(Database.MediaPath);
            // The file is written before the document is saved, so a failing save leaves the
            // written file in place. Null data writes an empty file.
            await File.WriteAllBytesAsync(MediaFile(doc.Identity), data ?? Array.Empty<byte>());
            await Database.ObjectStore.SaveAsync(con, Database.DocumentsFolder, doc, mmSaveOptions.Upsert);
            return doc;
        }, true);

        #endregion

        #region Message handlings of vehicles

        /// <summary>A handling (state and comment) for each named message of the vehicle.</summary>
        public Task<(Exception Error, bool Result)> message_new(string licensePlate, List<string> identities, DateTime referenceDate, MessageClass messageClass, MessageState? state, string comment) => Run(async con =>
        {
            // A null list writes nothing and still returns true. Each identity replaces its row,
            // with a null state stored as None and a null comment stored as an empty string.
            foreach (var identity in identities ?? new())
                await con.ReplaceAsync(ContextTable, new Message_External { ID = identity, LicensePlate = licensePlate, State = state ?? MessageState.None, Comment = comment ?? "" });
            return true;
        }, true);

        /// <summary>Sets the handling of one message; a null state or comment keeps the stored one.</summary>
        public Task<(Exception Error, bool Result)> message_set_state(string licensePlate, string identity, DateTime referenceDate, MessageState? state, string comment) => Run(async con =>
        {
            // Starts from the stored row, or from a new row with state None when there is none, so
            // that only the given parts change.
            var row = await con.SelectAsync<Message_External>(ContextTable, null, t => t.ID == identity && t.LicensePlate == licensePlate)
                ?? new Message_External { ID = identity, LicensePlate = licensePlate, State = MessageState.None };
            if (state.HasValue) row.State = state.Value;
            if (comment != null) row.Comment = comment;
            await con.ReplaceAsync(ContextTable, row);
            return true;
        }, true);

        /// <summary>The message of the vehicle's evaluation with its handling.</summary>
        public Task<(Exception Error, Message Result)> message_get(string licensePlate, string identity, DateTime referenceDate) => Run(async con =>
        {
            // Fails when the vehicle has no evaluation or the evaluation has no message with this
            // identity. A stored handling is attached only when its row exists.
            var evaluation = Found(await Database.VehicleLoadEvaluation(con, licensePlate), licensePlate);
            var message = Found(evaluation.Messages.Find(t => t.Identity == identity), identity);
            var row = await con.SelectAsync<Message_External>(ContextTable, null, t => t.ID == identity && t.LicensePlate == licensePlate);
            if (row != null) message.REF_Context = row;
            return message;
        });

        #endregion
    }
}
