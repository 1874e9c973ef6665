using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The helpers the older-generation jobs of the core (bbApp.cs) call: the no-data state of
    /// an evaluation, the message handlings of a driver's evaluation, the driver's data beside its
    /// files, and the time filter and regulation key under the names those jobs use.
    /// </summary>
    internal partial class 돝
    {
        /// <summary>A driver none of whose sources holds a download has no data: its evaluation takes the given state.</summary>
        private static void Ģ(Driver driver, DriverEvaluationState noDataState)
        {
            driver.Evaluation ??= new DriverEvaluation();
            if (driver.DriverData?.Sources.All(s => s.LastDownload == DateTime.MinValue) ?? true)
                driver.Evaluation.State = noDataState;
        }

        /// <summary>A vehicle with no known download has no data: its evaluation takes the given state.</summary>
        private static void Ĝ(Vehicle vehicle, VehicleEvaluationState noDataState)
        {
            vehicle.Evaluation ??= new VehicleEvaluation();
            if (vehicle.Evaluation.Overview.LastVehicleDownload == DateTime.MinValue)
                vehicle.Evaluation.State = noDataState;
        }

        /// <summary>
        /// Gives the messages of the driver's evaluation their stored handlings and counts the
        /// overview anew from them.
        /// </summary>
        private async Task η(mmConnection db, string driverUID, DriverEvaluation eval)
        {
            foreach (var message in eval.RegulationEvaluations.SelectMany(r => r.Messages))
            {
                var context = await dbc.MessageLoadContextMetadata(db, driverUID, message.Identity);
                if (context != null) message.REF_Context = context;
            }

            덷(eval, eval.Overview);
        }

        /// <summary>
        /// Makes each file of the driver's folder a source of its data (a file already there is
        /// taken again only with refreshFromSourceNotParsed).
        /// </summary>
        private static void əβ음(mmConnection db, string folder, DriverData data, bool refreshFromSourceNotParsed)
        {
            foreach (var file in Directory.EnumerateFiles(folder))
            {
                var id = new DriverDataSourceIdentification { SourceType = DriverDataSourceType.File, SourceName = Path.GetFileName(file) };
                var source = data.Sources.FirstOrDefault(id.Matches);
                if (source != null && !refreshFromSourceNotParsed) continue;
                if (source == null) data.Sources.Add(source = new DriverDataSource { Identity = id.Identity, Source = id });
                source.LastDownload = File.GetLastWriteTimeUtc(file);
            }
        }

        /// <summary>Writes the data as the driver's data.</summary>
        private void xrβ음(mmConnection db, string personID, DriverData data)
        {
            Task.Run(async () =>
            {
                var driver = await dbc.DriverLoadMetadataOnly(db, personID);
                if (driver == null) return;
                driver.DriverData = data;
                await dbc.DriverSaveAsync(db, driver, mmSaveOptions.Upsert);
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Evaluates a driver (the evaluation worker's driver job): each of its data sources against
        /// its effective regulations; the overview takes its cards' last download and expiry
        /// (CalculationTriggers), then its messages get their stored handlings and the overview
        /// is counted from them (as CalculationTriggers.EvaluateDriver resolves the message contexts
        /// before it saves); the evaluation is stored up to date. The
        /// vehicle job (돇) calls it too, with a vehicle's identity: the vehicle service evaluates
        /// that vehicle.
        /// </summary>
        internal async Task 돎(mmConnection connection, string driverIdentity)
        {
            Driver driver = await dbc.DriverLoadWithDocuments(connection, driverIdentity);
            if (driver == null)
            {
                await EvaluateVehicleAsync(connection, driverIdentity);
                return;
            }
            driver.DriverData = await dbc.DriverLoadData(connection, driverIdentity) ?? new DriverData();
            Company company = await dbc.CompanyLoad(connection, dbc.CompanyID);
            var regulations = RegulationRegistry.덷(driver, company);
            var evaluation = new DriverEvaluation { Time = DateTime.UtcNow, State = DriverEvaluationState.UpToDate };
            foreach (DriverDataSource source in driver.DriverData.Sources)
            {
                dbd.돎(driver, source, evaluation, regulations);
            }
            await dbi.CalculateCardOverview(connection, driverIdentity, evaluation);
            await η(connection, driverIdentity, evaluation);
            await dbc.DriverSaveEvaluationComplete(connection, driverIdentity, evaluation);
        }

        /// <summary>
        /// Evaluates a stored vehicle now (VehicleService.VehicleEvaluateLock: the gaps between its
        /// downloads, its overview), its evaluation stamped as the vehicle service stamps one.
        /// </summary>
        private async Task EvaluateVehicleAsync(mmConnection connection, string vehicleIdentity)
        {
            if (await dbc.VehicleLoadMetadataOnly(connection, vehicleIdentity) == null) return;
            VehicleEvaluation evaluation = await dbc.VehicleLoadEvaluationMetadata(connection, vehicleIdentity) ?? new VehicleEvaluation();
            evaluation.Time = DateTime.UtcNow;
            evaluation.EvaluationVersion = 24;
            await dbj.VehicleEvaluateLock(connection, vehicleIdentity, evaluation);
        }

        /// <summary>
        /// A change of the company's country or default regulations changes the regulations its
        /// drivers inherit: every driver is handed to the processing queue to be evaluated anew.
        /// </summary>
        private async Task ConfigUpdateSerial()
        {
            List<Driver> drivers;
            using (var connection = await dbc.OpenConnectionAsync())
                drivers = await dbc.DriversLoad(connection);
            foreach (var driver in drivers)
                await dbf.덷(driver.Identity);
        }

        /// <summary>
        /// Gives a message handling of the older context table the state the download service
        /// reported and stores it; the handling is handed back when asked for.
        /// </summary>
        private async Task<MessageContext> 돎(mmConnection db, MessageContext context, MessageState state, bool returnMessage = true)
        {
            if (context is not Message_External row) return null;
            row.State = state;
            await db.ReplaceAsync(lornerex.NorvaBex.API.API.ContextTable, row);
            return returnMessage ? row : null;
        }

        /// <summary>The store of the messages sent to recipients (the company database).</summary>
        private lornerex.NorvaBex.API.API_DATABASE dbm => dbc;

        /// <summary>Keeps who a built report goes to under the request's hash, beside the company's files.</summary>
        internal async Task ReportHtmlStore(string requestHash, List<string> vehicles, List<string> drivers, List<string> recipients, List<string> templates)
        {
            Directory.CreateDirectory(dbc.MediaPath);
            var text = System.Text.Json.JsonSerializer.Serialize(new { vehicles, drivers, recipients, templates });
            await File.WriteAllTextAsync(Path.Combine(dbc.MediaPath, $"{requestHash}.json"), text);
        }

        private static string 덷(DriverRegulation regulation) => RegulationToString(regulation);

        private static List<T> 덷<T>(IEnumerable<T> items, Func<T, DateTime> timeOf, DateTime from, DateTime to) => FilterByTime(items, timeOf, from, to);
    }
}
