/*
 * Serves as the application core: the async factory merges layered settings, opens the company
 * database through the core API, builds an instance and starts its background workers. Instance
 * methods forward company, user, settings, holiday and file requests to dbc.API. They also save
 * driver, company and user files under ViewerApp.MainDirectory combined with the relative folder
 * dba, which must be set through 돇(string) first. The evaluation helpers rebuild driver and
 * vehicle evaluations, recount their overview totals and upsert them into the per-driver and
 * per-vehicle MishmashDB tables. A 64-entry log buffer collects messages and nudges the dashboard
 * worker on every add.
 */
using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using 돩 = 돛.ReportQueueWorker;
// The older name of the product's namespaces (bb.NorvaBex is lornerex.NorvaBex).
using bb = lornerex;

namespace 돛
{
    internal partial class 돝
    { 
        /// <summary>
        /// Core API and company data provider; both are assigned by the static factory before 돛()
        /// runs, and every API call below goes through dbc.API.
        /// </summary>
        internal bb.NorvaBex.API.API_WELMERIO_CORE dbb;
        internal bb.NorvaBex.API.API_DATABASE dbc;
        /// <summary>
        /// Evaluator created in 돛(); it supplies 돖()'s regulation list and is passed to the static
        /// driver rebuild.
        /// </summary>
        internal 뎨 dbd;
        /// <summary>
        /// Worker fields stay null until 돛() creates them, which is why the logging methods reach
        /// dbh through a null-conditional call.
        /// </summary>
        internal ImportWorker dbe;
        internal EvaluationWorker dbf;
        internal 돩 dbg;
        internal DashboardWorker dbh;

        /// <summary>
        /// Log buffer created with capacity 64; both logging methods add to it through the accessor
        /// 덷().
        /// </summary>
        private readonly lornerex.App.Collections.bbCircularBuffer_ths<bb.NorvaBex.API.Interface.LogMessage> daz = new lornerex.App.Collections.bbCircularBuffer_ths<bb.NorvaBex.API.Interface.LogMessage>(64);

        internal lornerex.App.bbAppProgress_ths day = new lornerex.App.bbAppProgress_ths(d.hb.뎚덮());  // 진행도표시기


        internal lornerex.App.Collections.bbCircularBuffer_ths<bb.NorvaBex.API.Interface.LogMessage> 덷()  {  return daz;  }


        /// <summary>
        /// Stamps the entry with UTC time as Information, then pokes the dashboard worker; if dbh
        /// is not yet created, only the buffer is updated.
        /// </summary>
        internal void 덷(string text)
        {
            덷().Add(new() { Time = DateTime.UtcNow,  Type = bb.NorvaBex.API.Interface.MessageType.Information, Text = text });
            dbh?.돖().돎();
        }

        /// <summary>
        /// Same as the Information variant, but records the entry as an Error.
        /// </summary>
        internal void 돎(string text)
        {
            덷().Add(new() { Time = DateTime.UtcNow,  Type = bb.NorvaBex.API.Interface.MessageType.Error,    Text = text });
            dbh?.돖().돎();
        }



        /// <summary>
        /// Relative working folder, either null or non-whitespace text; Path.Combine throws on a
        /// null argument, so the file methods below need it set first.
        /// </summary>
        string dba = null;

        internal string 돎()  {  return dba;  }

        private void 돛(string value)  {  dba = value;  }

        /// <summary>
        /// Empty or whitespace input is stored as null, so "  " clears the folder instead of
        /// setting it.
        /// </summary>
        public void 돇(string value)  {  돛(string.IsNullOrWhiteSpace(value) ? null : value);  }





        /// <summary>
        /// Private, so instances come only from the async factory, which assigns dbb and dbc before
        /// starting the workers.
        /// </summary>
        private 돝()
        {
        }

        /// <summary>
        /// Creates the evaluator and workers in a fixed order; the report queue worker reads
        /// dbb.IOfolder, so dbb must already be assigned.
        /// </summary>
        void 돛()
        {
            dbd = new 뎨();

            dbe = new ImportWorker(this);
            // The import loop's task is discarded, so startup continues without waiting for it.
            _ = dbe.RunAsync();

            // The driver triggers (archiving a driver queues it for evaluation).
            dbi = new lornerex.NorvaBex.Core.CalculationTriggers(this);

            // The vehicle service evaluates the vehicles for the evaluation worker (no file
            // storage is handed in: the core keeps a vehicle's files in its database).
            dbj = new VehicleService(this, null);

            dbf = new EvaluationWorker(this);
            dbf.Run();

            dbg = new 돩(this, dbb.IOfolder);
            dbg.Run();

            dbh = new DashboardWorker(this);
            dbh.Run();
        }

        /// <summary>
        /// Cancels the dashboard, evaluation and import workers, in that order.
        /// </summary>
        public void 돇()
        {
            dbh.Cancel();
            dbf.Cancel();
            dbe.Cancel();
        }




        /// <summary>
        /// Settings are layered as default (main directory), company, company/user and, when
        /// context is given, company/user/"{context}.{FileName}"; they are merged pairwise from
        /// left to right, with the context file merged last.
        /// </summary>
        public static async Task<돝>  덷(bb.NorvaBex.API.API_WELMERIO_CORE api_core, string ini, string company, string user, bool vehicleSettings = false, string context = null)
        { 

            // Load all regulations data
            var regulations_data = RegulationRegistry.돛();

            // Load the main settings
            var sett_default = WelmerioSettings.Load(Path.Combine(lornerex.App.ViewerApp.MainDirectory,     WelmerioSettings.FileName));
            var sett_common  = WelmerioSettings.Load(Path.Combine(company, WelmerioSettings.FileName));
            var sett_admin   = WelmerioSettings.Load(Path.Combine(company, user, WelmerioSettings.FileName));

            // A null or empty context skips the extra file and passes null as the last merge
            // argument.
            var sett_min     = !string.IsNullOrEmpty(context)  ?  WelmerioSettings.Load(Path.Combine(company, user, $"{context}.{WelmerioSettings.FileName}"))  :  null;

            var sett = WelmerioSettings.Merge(WelmerioSettings.Merge(WelmerioSettings.Merge(sett_default, sett_common), sett_admin), sett_min);

            // Create the core
            var core = new bb.NorvaBex.API.API_WELMERIO_CORE();

            // And the data provider
            var provider = await core.OpenCompanyDatabaseAsync(ini, company, user, null, false, vehicleSettings, sett, regulations_data);

            // Fields are assigned before 돛() because worker construction reads them.
            var me = new 돝();  me.dbb = core;  me.dbc = provider;

            me.돛();

            return me;
        }

        /// <summary>
        /// Regulation list comes straight from the evaluator created in 돛().
        /// </summary>
        public bb.NorvaBex.API.Interface.RegulationInfo[] 돖()
        {
            return dbd.덷();
        }

        public System.Collections.Generic.List<bb.NorvaBex.API.Interface.DriverRegulation> 돖(string countryCode)
        {
            return RegulationRegistry.덷(countryCode);
        }

        public async Task 덷(string personalID, string mediaId, bool forceDownload = false)
        {
            // Validate settings.dvOnly - プライバシーモードでカードデータをデバイスに保存しない
            var sett = WelmerioSettings.Load(Path.Combine(dba, WelmerioSettings.FileName));
            // When the flag is set, the method returns before any API call or disk write.
            if (sett?.dvOnly == true)
                return;

            // 1. Get the current driver record
            var driverRes = await dbc.API.driver_get(personalID);
            // The static rebuild runs the evaluator over the export and throws if the export holds
            // no post-processing source.
            var driver    = 덷(dbd, driverRes.Result);
            if (driver == null) return;

            // 2. Ensure directory and initialize/update the DriverDocument record
            var relativeDir     = Path.Combine(dba, "Drivers", driver.UID);
            var dir             = new DirectoryInfo(Path.Combine(lornerex.App.ViewerApp.MainDirectory, relativeDir));
            if (!dir.Exists) dir.Create();

            // The record is marked as sourced from this media id as a T_DDD file, whether or not
            // the download below succeeds.
            driver.LastDriverDataSourceFile  = mediaId;
            driver.LastDriverDataSourceType  = bb.NorvaBex.API.Interface.DriverDataSourceType.T_DDD;

            // 3. Download and save the file if forced or not yet present
            if (forceDownload || !File.Exists(Path.Combine(dir.FullName, mediaId)))
            {
                // Downloads when forced or when the file is missing; a load error leaves the disk
                // unchanged, but the record is still stored and sent back.
                var r = await dbc.API.file_load(mediaId);
                if (r.Error == default)
                {
                    File.WriteAllBytes(Path.Combine(dir.FullName, mediaId), r.Result.Data);
                }
            }

            // 4. Save the modified driver record back to the database.
            əβ음(dbc.API.Database.ObjectStore.db0, dir.FullName, driver.ToDriverData().ToDriverDataTyped(), false/*refreshFromSourceNotParsed*/);
            
            // The driver is stored locally first and only then written back through the API.
            await dbc.API.driver_set(personalID, driver);
        }

        public async Task<bb.NorvaBex.API.Interface.CompanyDetails> 뎜()
        {
            var r = await dbc.API.company_description_get();
            return r.Result;
        }

        /// <summary>
        /// A null argument does nothing; otherwise each call writes a new file, because the name is
        /// a fresh GUID in "N" form (32 hex digits) plus the media suffix.
        /// </summary>
        public async Task 덷(bb.NorvaBex.API.Interface.CompanyDetails data)
        {
            if (data == null) return;

            var relativeDir = Path.Combine(dba, "Company");
            var dir = new DirectoryInfo(Path.Combine(lornerex.App.ViewerApp.MainDirectory, relativeDir));
            if (!dir.Exists) dir.Create();

            var doc = new bb.NorvaBex.API.Interface.DriverDocument
            {
                FileUploadDateTime = DateTime.UtcNow,
                Type = bb.NorvaBex.API.Document_Type.document_company_details,
                Access = bb.NorvaBex.API.Document_Access.document_access_company,
                DriverIDType = bb.NorvaBex.API.Interface.DriverIDType.Unassigned,
                DriverIDNumber = null,
                DriverUID = null
            };

            doc.FileUploadDateTime = DateTime.UtcNow;
            // This name is replaced below by the full file path before the entry is cached.
            doc.FileUploadName = "company_details.json";

            string newMediaId = $"{Guid.NewGuid():N}{bb.NorvaBex.API.API.mediaSuffix}";
            string filePath = Path.Combine(dir.FullName, newMediaId);

            // The text written to disk and the text cached are the same string.
            string fileContent = dbc.API.CompanyDetailsText(data);
            File.WriteAllText(filePath, fileContent);

            doc.FileUploadName = filePath;

            var entryResult = dbc.API.cache_add_text_entry(fileContent, doc);
        }

        /// <summary>
        /// Builds a key from ProviderIDs sorted with the default string comparer, so list order has
        /// no effect and a null list gives an empty string.
        /// </summary>
        private static string 덷(List<bb.NorvaBex.API.Interface.DriverRegulation> regulations)
        {
            var ids = (regulations ?? new()).Select(r => r.ProviderID).OrderBy(s => s);
            return string.Join(d.hb.뎚돐(), ids);
        }


        public async Task<bb.NorvaBex.API.Interface.CompanyUser> 뎜(string personalID)
        {
            var r = await dbc.API.companyuser_get(personalID);
            return r.Result;
        }

        /// <summary>
        /// Unlike the driver variant, nothing can force a download, and a document entry is cached
        /// only when the file is newly downloaded; an existing file leads to no work.
        /// </summary>
        public async Task 덷(string personalID, string mediaId, string fileUploadName)
        {
            // Validate settings.dvOnly - プライバシーモードでカードデータをデバイスに保存しない
            var sett = WelmerioSettings.Load(Path.Combine(dba, WelmerioSettings.FileName));
            if (sett?.dvOnly == true)
                return;

            // 1. Get the current user record
            var userRes = await dbc.API.companyuser_get(personalID);
            var companyUser = userRes.Result;
            // Users the API cannot find are skipped before any folder is created.
            if (companyUser == null) return;

            // 2. Ensure directory and initialize/update the Document record
            var relativeDir = Path.Combine(dba, "CompanyUsers", companyUser.UID);
            var dir = new DirectoryInfo(Path.Combine(lornerex.App.ViewerApp.MainDirectory, relativeDir));
            
            if (!dir.Exists)
            {
                dir.Create();
            }

            // Download and save the file if not yet present
            if (!File.Exists(Path.Combine(dir.FullName, mediaId)))
            {
                var r = await dbc.API.file_load(mediaId);
                if (r.Error == default)
                {
                    File.WriteAllBytes(Path.Combine(dir.FullName, mediaId), r.Result.Data);

                    // Add a document entry for this file
                    var doc = new bb.NorvaBex.API.Interface.DriverDocument
                    {
                        DriverIDType          = bb.NorvaBex.API.Interface.DriverIDType.Unassigned,
                        DriverIDNumber        = null,
                        FileUploadName        = fileUploadName,
                        FileUploadDateTime    = DateTime.UtcNow,
                        Type                  = bb.NorvaBex.API.Document_Type.document_general_other,
                        Access                = bb.NorvaBex.API.Document_Access.document_access_company,
                        DriverUID             = null,
                    };
                    
                    // The cached entry uses the downloaded bytes and the caller-supplied upload
                    // name, not the media id.
                    var entryResult = dbc.API.cache_add_binary_entry(r.Result.Data, doc);
                }
            }
        }

        /// <summary>
        /// The settings and holiday methods hand back the API result's payload, or forward the
        /// write, without checking the result's error field.
        /// </summary>
        public async Task<bb.NorvaBex.API.Interface.SettingRecord>  덷(bb.NorvaBex.API.Interface.SettingScope target, string path, string key)
        {
            var r = await dbc.API.cfg_get(target, path, key);
            return r.Result;
        }

        public async Task 덷(bb.NorvaBex.API.Interface.SettingScope target, string path, bb.NorvaBex.API.Interface.SettingRecord value)
        {
            await dbc.API.cfg_set(target, path, value);
        }


        public async Task<bb.NorvaBex.API.Interface.Holidays> 뎡()
        {
            var r = await dbc.API.holidays_get();
            return r.Result;
        }

        public async Task 덷(bb.NorvaBex.API.Interface.Holidays holidays)
        {
            await dbc.API.holidays_set(holidays);
        }

        public async Task<bb.NorvaBex.API.Interface.FileSaveResult> 덷(bb.NorvaBex.API.Interface.FileData file)
        {
            var r = await dbc.API.file_save(file);
            return r.Result;
        }

        /// <summary>
        /// Signals the import worker and finishes synchronously with a completed task.
        /// </summary>
        public Task 뎙()
        {
            dbe.돇();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fetches the driver, rebuilds its evaluation, applies Ģ with the state to use when no
        /// data is present, then writes the evaluation through 덷.
        /// </summary>
        internal async Task 덷(lornerex.MishmashDB.mmConnection db, string personalID, bb.NorvaBex.API.Interface.DriverEvaluationState NoDataState)
        {
            var r = await dbc.API.driver_get(personalID);

            var driver = 덷(dbd, r.Result);
            if (driver == null) return;

            Ģ(driver, NoDataState);

            await 덷(db, driver.UID, driver.Evaluation);
        }

        /// <summary>
        /// Upserts the per-driver evaluation row first, then hands the same evaluation to η.
        /// </summary>
        private async Task 덷(lornerex.MishmashDB.mmConnection db, string driverUID, bb.NorvaBex.API.Interface.DriverEvaluation eval)
        {
            await 돎(db, driverUID, eval);
            await η(db, driverUID, eval);
        }

        /// <summary>
        /// Inserts when no row exists; otherwise replaces only when Time differs, so re-saving an
        /// evaluation with the same timestamp writes nothing.
        /// </summary>
        private async Task 돎(lornerex.MishmashDB.mmConnection db, string driverUID, bb.NorvaBex.API.Interface.DriverEvaluation eval)
        {
            var p = await db.SelectAsync<bb.NorvaBex.API.Interface.DriverEvaluation>("Evaluation_PerDriver_A", eval, t => t.UID == driverUID);

            if (p == null)
            {
                eval.UID = driverUID;
                await db.InsertAsync("Evaluation_PerDriver_A", eval);
            }
            else
            {
                if (p.Time != eval.Time)
                {
                    eval.UID = driverUID;
                    await db.ReplaceAsync("Evaluation_PerDriver_A", eval);
                }
            }
        }

        /// <summary>
        /// Resolves the driver's UID from Driver_A by PersonID; unknown persons are ignored.
        /// </summary>
        internal async Task 돛(lornerex.MishmashDB.mmConnection db, string personalID, bb.NorvaBex.API.Interface.DriverEvaluation eval)
        {
            var driver = await db.SelectAsync<bb.NorvaBex.API.Interface.Driver>("Driver_A", null, t => t.PersonID == personalID);

            if (driver == null) return;

            await 덷(db, driver.UID, eval);
        }

        /// <summary>
        /// Attaches each stored context message to the evaluation message whose Identity equals its
        /// ID; context rows without a match are skipped.
        /// </summary>
        internal async Task 덷(lornerex.MishmashDB.mmConnection db, string licensePlate)
        {
            var eval = await db.SelectAsync<bb.NorvaBex.API.Interface.VehicleEvaluation>("Evaluation_PerVehicle_A", null, t => t.LicensePlate == licensePlate);

            if (eval == null) return;

            var messages = await db.SelectListAsync<bb.NorvaBex.API.Interface.Message_External>("Context_Message_A", null, t => t.LicensePlate == licensePlate);

            foreach (var r in messages)
            {
                // Find does a linear search, so each context row scans the whole message list.
                var p = eval.Messages.Find(t => t.Identity == r.ID);

                if (p == null) continue;

                p.REF_Context = r;
            }
        }

        /// <summary>
        /// True only for non-whitespace text of at least minLength characters; with the default of
        /// 20, a 19-character string fails.
        /// </summary>
        private Task<bool> 덷(string value, int minLength = 20)
        {
            var valid = !string.IsNullOrWhiteSpace(value) && value.Length >= minLength;

            return Task.FromResult(valid);
        }

        /// <summary>
        /// ビジネスロジック層：ドライバー情報変更時のコールバック
        /// </summary>
        public async Task 덷(bb.NorvaBex.API.Interface.Driver driver, bool suppressEvaluationReset = true)
        {
            // A null driver returns at once; Path.Combine(dba, ".") resolves to the dba folder
            // itself.
            if (driver == null) return;

            // 1. Ensure directory exists
            var relativeDir = Path.Combine(dba, ".");
            var dir = new DirectoryInfo(Path.Combine(lornerex.App.ViewerApp.MainDirectory, relativeDir));
            if (!dir.Exists)
            {
                dir.Create();
            }

            // 2. Download and save the driver data file if not already present
            var kind = driver.LastDriverDataSourceType;
            var ext  = kind.to_EXTENSION();

            // A source name that already ends with the extension is kept as is; otherwise the
            // extension is appended.
            var fileName = $"{driver.LastDriverDataSourceFile}{ext}";

            if (!driver.LastDriverDataSourceFile.EndsWith(ext))
            {
                fileName = $"{driver.LastDriverDataSourceFile}{ext}";
            }
            else fileName = driver.LastDriverDataSourceFile;

            var filePath = Path.Combine(dir.FullName, fileName);
            
            if (!File.Exists(filePath))
            {
                // The download is requested by the stored source name, while the file is saved
                // under the name with the extension.
                var r = await dbc.API.file_load(driver.LastDriverDataSourceFile);
                if (r.Error == default)
                {
                    File.WriteAllBytes(filePath, r.Result.Data);   
                }
            }

            // 3. Save the modified driver record back to the database.
            xrβ음(dbc.API.Database.ObjectStore.db0, driver.PersonID, driver.ToDriverData().ToDriverDataTyped());
        }

        /// <summary>
        /// Reports a change when the employment dates, the time zone (null compared as a default
        /// value) or the set of regulations differ.
        /// </summary>
        private static bool 덷(bb.NorvaBex.API.Interface.Driver previous, bb.NorvaBex.API.Interface.Driver current)
        {
            if (previous.CompanyInformation.EmploymentStartDate != current.CompanyInformation.EmploymentStartDate) return true;

            if (previous.CompanyInformation.EmploymentEndDate != current.CompanyInformation.EmploymentEndDate) return true;

            if ((previous.TimeZoneID ?? d.hb.돏()) != (current.TimeZoneID ?? d.hb.돏())) return true;

            // Regulations are mapped to keys and sorted before comparing, so reordered lists count
            // as equal and a null list counts as empty.
            var previousIds = (previous.Regulations ?? new List<bb.NorvaBex.API.Interface.DriverRegulation>()).Select(덷).OrderBy(s => s);
            var currentIds  = (current.Regulations ?? new List<bb.NorvaBex.API.Interface.DriverRegulation>()).Select(덷).OrderBy(s => s);

            return !previousIds.SequenceEqual(currentIds);
        }

        /// <summary>
        /// Builds a driver from an export: it attaches the data, finds the post-processing source,
        /// runs the evaluator into a new FinishedData evaluation and recomputes its overview.
        /// </summary>
        internal static bb.NorvaBex.API.Interface.Driver 덷(뎨 evaluator, bb.NorvaBex.API.Interface.DriverEvaluationExport export)
        {
            var driver = export.Driver;

            driver.DriverData = export.Data.ToDriverData();

            var identification = new bb.NorvaBex.API.Interface.DriverDataSourceIdentification() { SourceType = DriverDataSourceType.PostProcessingEvaluate, SourceName = d.hb.뎚덻() };

            var src = driver.DriverData?.Sources.FirstOrDefault(t => identification.Matches(t));

            if (src == null)
            {
                // Without the matching source no evaluation can run, so the rebuild fails with an
                // exception.
                throw new Exception(d.hb.뎚돫());
            }

            var evaluation = new bb.NorvaBex.API.Interface.DriverEvaluation() { Time = export.EvaluationTime, State = DriverEvaluationState.FinishedData, EvaluationVersion = 24 };

            evaluator.돎(driver, src, evaluation, export.Regulations);

            덷(evaluation, evaluation.Overview);

            driver.Evaluation = evaluation;
            driver.Regulations = export.Regulations;
            // Inherited regulations are cleared, so the effective set is exactly the export's
            // regulations.
            driver.InheritedRegulations = [];
            driver.EffectiveRegulations = export.Regulations;

            return driver;
        }

        /// <summary>
        /// Vehicle counterpart of the driver refresh: it applies Ĝ with the no-data state, then
        /// upserts the evaluation.
        /// </summary>
        internal async Task 덷(lornerex.MishmashDB.mmConnection db, string licensePlate, bb.NorvaBex.API.Interface.VehicleEvaluationState NoDataState)
        {
            var r = await dbc.API.vehicle_get(licensePlate);

            var vehicle = r.Result;
            if (vehicle == null) return;

            Ĝ(vehicle, NoDataState);

            await 덷(db, vehicle.LicensePlate, vehicle.Evaluation);
        }

        private async Task 덷(lornerex.MishmashDB.mmConnection db, string licensePlate, bb.NorvaBex.API.Interface.VehicleEvaluation eval)
        {
            var p = await db.SelectAsync<bb.NorvaBex.API.Interface.VehicleEvaluation>("Evaluation_PerVehicle_A", eval, t => t.LicensePlate == licensePlate);

            if (p == null)
            {
                eval.LicensePlate = licensePlate;
                await db.InsertAsync("Evaluation_PerVehicle_A", eval);
            }
            else
            {
                // Also replaces on a State change alone, because State can change without a new
                // evaluation time.
                if (p.Time != eval.Time || p.State != eval.State)  // State is user-changed and can be different
                {
                    eval.LicensePlate = licensePlate;
                    await db.ReplaceAsync("Evaluation_PerVehicle_A", eval);
                }
            }
        }

        /// <summary>
        /// Vehicles missing from Vehicle_A are ignored.
        /// </summary>
        internal async Task 돎(lornerex.MishmashDB.mmConnection db, string licensePlate, bb.NorvaBex.API.Interface.VehicleEvaluation eval)
        {
            var vehicle = await db.SelectAsync<bb.NorvaBex.API.Interface.Vehicle>("Vehicle_A", null, t => t.LicensePlate == licensePlate);

            if (vehicle == null) return;

            await 덷(db, vehicle.LicensePlate, eval);
        }

        /// <summary>
        /// Counts every message, not only errors, by its context state; a missing context or any
        /// other state counts as active.
        /// </summary>
        private static void 덷(bb.NorvaBex.API.Interface.VehicleEvaluation evaluation, bb.NorvaBex.API.Interface.VehicleEvaluationOverview overview)
        {
            overview.ErrorsActive = 0;
            overview.ErrorsInprogress = 0;
            overview.ErrorsSolved = 0;

            bb.NorvaBex.API.Interface.Message undocumentedPeriod = null;

            foreach (var r in evaluation.Messages)
            {
                var t = r.REF_Context?.State ?? default;

                if (t == bb.NorvaBex.API.Interface.MessageState.InProgress)
                    overview.ErrorsInprogress++;
                else if (t == bb.NorvaBex.API.Interface.MessageState.Solved)
                    overview.ErrorsSolved++;
                else overview.ErrorsActive++;

                if (r.Class == bb.NorvaBex.API.Interface.MessageClass.Undocumented)
                {
                    // Keeps the undocumented message with the latest end; on ties the first one
                    // found wins.
                    if (undocumentedPeriod == null || r.TimeEnd > undocumentedPeriod.TimeEnd)
                    {
                        undocumentedPeriod = r;
                    }
                }
            }

            // Open state is measured against the point 90 days before the evaluation time.
            overview.UndocumentedOpenState = CoreClock.덷(undocumentedPeriod, evaluation.Time.AddDays(-90));
        }

        /// <summary>
        /// Counts only Error-type messages, splitting Undocumented ones into the Unknown counters
        /// and the rest into the Errors counters.
        /// </summary>
        private static void 덷(bb.NorvaBex.API.Interface.DriverEvaluation evaluation, bb.NorvaBex.API.Interface.DriverEvaluationOverview overview)
        {
            overview.ErrorsActive = 0;
            overview.ErrorsInprogress = 0;
            overview.ErrorsSolved = 0;

            overview.UnknownActive = 0;
            overview.UnknownInprogress = 0;
            overview.UnknownSolved = 0;

            bb.NorvaBex.API.Interface.Message undocumentedPeriod = null;

            foreach (var r in evaluation.RegulationEvaluations)
            {
                foreach(var a in r.Messages)
                {
                    if (a.Type != bb.NorvaBex.API.Interface.MessageType.Error) continue;

                    var u = a.Class == bb.NorvaBex.API.Interface.MessageClass.Undocumented;
                    var t = a.REF_Context?.State ?? default;

                    if (t == bb.NorvaBex.API.Interface.MessageState.InProgress)
                    {
                        if (u) overview.UnknownInprogress++;
                        else overview.ErrorsInprogress++;
                    }
                    else if (t == bb.NorvaBex.API.Interface.MessageState.Solved)
                    {
                        if (u) overview.UnknownSolved++;
                        else overview.ErrorsSolved++;
                    }
                    else
                    {
                        if (u) overview.UnknownActive++;
                        else overview.ErrorsActive++;
                    }

                    if (u)
                    {
                        if (undocumentedPeriod == null || a.TimeEnd > undocumentedPeriod.TimeEnd)
                        {
                            undocumentedPeriod = a;
                        }
                    }
                }
            }

            var i = evaluation.UndocumentedPeriodsInternal;

            // The edge is valid only when an internal undocumented period exists and ends after it
            // begins.
            var k = i != null && (DateTime)i.TimeEnd > (DateTime)i.TimeBegin;

            overview.UndocumentedEdge = k ? (DateTime)i.TimeEnd : DateTime.MinValue;
            // Without a valid edge, the edge stays at DateTime.MinValue and the open state is -1.
            overview.UndocumentedOpenState = k ? CoreClock.덷(undocumentedPeriod, overview.UndocumentedEdge) : -1;
        }

        /// <summary>
        /// Inserts the vehicle, then refreshes its evaluation with NoData and links contexts; this
        /// is repeated once for the first data source that reports holding data for the plate.
        /// </summary>
        internal async Task 돛(lornerex.MishmashDB.mmConnection db, string licensePlate)
        {
            await db.InsertAsync("Vehicle_A", new bb.NorvaBex.API.Interface.Vehicle() { LicensePlate = licensePlate });

            await 덷(db, licensePlate, VehicleEvaluationState.NoData);
            await 덷(db, licensePlate);

            foreach (var r in dbc.DataSources.Values)
            {
                if (!await r.HoldsVehicleData(licensePlate)) continue;

                await 덷(db, licensePlate, VehicleEvaluationState.NoData);
                await 덷(db, licensePlate);

                return;
            }
        }

        internal async Task 덷(bb.NorvaBex.API.Interface.API_VehicleMessageSetState_Request request)
        {
            if (request.Identity == null)
            {
                // A null Identity creates a new message from the UID array; otherwise the existing
                // message's state is changed. Any API error ends the method.
                var t = await dbc.API.message_new(request.LicensePlate, request.UID_Array, request.ReferenceDate, request.Class, request.HandlingState, request.Comment);
                if (t.Error != default) return;
            }
            else
            {
                var r = await dbc.API.message_set_state(request.LicensePlate, request.Identity, request.ReferenceDate, request.HandlingState, request.Comment);
                if (r.Error != default) return;
            }

            // Reads the message back by Identity or, for new messages, by the first UID.
            var q = await dbc.API.message_get(request.LicensePlate, request.Identity ?? request.UID_Array?.FirstOrDefault(), request.ReferenceDate);
            if (q.Error != default) return;

            try
            {
                // Only the first data source is told of the change; an empty source set makes
                // ElementAt throw, and the catch absorbs that along with any other failure.
                await dbc.DataSources.Values.ElementAt(0).MessageHandlingChanged(q.Result);
            }
            catch { }
        }

        /// <summary>
        /// Builds a critical Undocumented error whose Identity joins the message code with begin
        /// and end times to the second.
        /// </summary>
        private static bb.NorvaBex.API.Interface.Message 덷(DateTime begin, DateTime end)
        {
            var code = bb.NorvaBex.API.Localization.locMessages.CodeOf(bb.NorvaBex.API.Localization.locMessages.msg_VehicleUndocumentedPeriod);

            return new bb.NorvaBex.API.Interface.Message()
            {
                Identity = $"{code}{d.hb.돇덱()}{begin:yyyy-MM-dd-HH-mm-ss}{d.hb.뎾()}{end:yyyy-MM-dd-HH-mm-ss}",

                Type = MessageType.Error,
                TimeBegin = begin,
                TimeEnd = end,

                MessageID = code,
                Class = MessageClass.Undocumented,
                Severity = MessageSeverity.Critical,

                LegalReference = new bb.NorvaBex.API.Interface.LegalReference() { LawCode = d.hb.뎚뎗(), Section = d.hb.뎚돟(), Subsection = d.hb.뎛독(), Point = d.hb.뎓덷() }
            };
        }

        /// <summary>
        /// Keeps a dynamic undocumented period up to date for a live, non-archived vehicle
        /// evaluation, up to now; the window starts 90 days before the evaluation time.
        /// </summary>
        private static void 덷(bb.NorvaBex.API.Interface.Vehicle o)
        {
            var evaluation = o.Evaluation;

            if (evaluation == null || evaluation.Time == DateTime.MinValue) return;
            if (o.Archived) return;

            var now = CoreClock.덷();
            var edge = evaluation.Time.AddDays(-90);

            if (now <= edge) return;

            var download = evaluation.Overview.LastVehicleDownload;

            // Without a recorded past download there is no known documented point to start from.
            if (download == DateTime.MinValue) return;
            if (download >= now) return;

            bb.NorvaBex.API.Interface.Message period = null;

            foreach (var r in evaluation.Messages)
            {
                if (r.Class == bb.NorvaBex.API.Interface.MessageClass.Undocumented)
                {
                    if (period == null || r.TimeEnd > period.TimeEnd)
                    {
                        period = r;
                    }
                }
            }

            // Example: evaluation time now−5 days gives edge now−95 days; a download at now−10
            // days makes begin now−10 days.
            var begin = download > edge ? download : edge;

            // An undocumented period ending within dpz of the later of the last download and the
            // 90-day window edge is treated as still open and extended to now; otherwise a new
            // period starting at the later of the last download and the edge is created.
            if (period != null && period.TimeEnd >= begin - CoreClock.dpz)
            {
                period.TimeEnd = now;
            }
            else
            {
                var delta = new TimeSpan();

                delta = now - begin;
                // Gaps shorter than one day add nothing: with a download at now−12 hours and no
                // nearby period, delta is 0.5 days and the method returns.
                if (delta.TotalDays < 1) return;

                period = 덷(begin, now);
                evaluation.Messages.Add(period);
            }

            // The Identity uses the begin time and a fixed suffix instead of the end time, so it
            // stays the same while TimeEnd is pushed forward.
            period.Identity = $"{period.MessageID}{d.hb.돇덱()}{period.TimeBegin:yyyy-MM-dd-HH-mm-ss}{d.hb.뎚돗()}";

            period.IsDynamic = true;
            // A fresh context carrying only the identity replaces any earlier one, so the overview
            // counts the period from the new context's state.
            period.REF_Context = new bb.NorvaBex.API.Interface.MessageContext() { Identity = period.Identity };

            덷(evaluation, evaluation.Overview);
        }

        /// <summary>
        /// Refreshes the vehicle through the database helpers, then writes the evaluation the API
        /// currently returns; unknown plates stop after the helpers.
        /// </summary>
        internal async Task 돇(lornerex.MishmashDB.mmConnection db, string licensePlate)
        {
            await 돎(db, licensePlate);
            await 덷(db, licensePlate);

            var r = await dbc.API.vehicle_get(licensePlate);

            var v = r.Result;
            if (v == null) return;

            await 덷(db, v.LicensePlate, v.Evaluation);
        }

        /// <summary>
        /// Same check as the other length validator: non-whitespace text of at least minLength
        /// characters.
        /// </summary>
        private Task<bool> 돎(string value, int minLength = 20)
        {
            var valid = !string.IsNullOrWhiteSpace(value) && value.Length >= minLength;

            return Task.FromResult(valid);
        }
    }
}
