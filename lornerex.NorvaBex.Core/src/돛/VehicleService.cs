/*
 * Checks a vehicle's downloaded periods for missing stretches and saves the completed evaluation,
 * resets evaluation metadata inside a transaction, attaches stored or default contexts to
 * evaluation messages, replays stored downloads through the importer, and deletes a vehicle from
 * the database and then from storage. The lock step clears and rebuilds the message list before
 * the evaluation is completed, summarised into the overview and saved.
 */
using lornerex.App;
using lornerex.App.Protocollers;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using System.Runtime.ExceptionServices;

namespace 돛
{
    internal partial class VehicleService
    {
        /// <summary>
        /// Returns without changing the evaluation when no vehicle data is found.
        /// </summary>
        public async Task VehicleEvaluateLock(mmConnection db, string identity, VehicleEvaluation evaluation)
        {
            var overview = new VehicleEvaluationOverview();
            var vehicle = await vehicle_data.VehicleLoadData(db, identity);
            if (vehicle is null)
                return;

            overview.LastVehicleDownload = vehicle.LastVehicleDownload;
            // Uses the latest calibration date, or DateTime.MinValue when the calibration list is
            // null or empty.
            overview.NextCalibrationDate =
                    vehicle.TechnicalData.VehicleCalibrations?.Any() == true
                    ? vehicle.TechnicalData.VehicleCalibrations.Max(t => t.Date)
                    : DateTime.MinValue;

            evaluation.Messages.Clear();
            DateTime oneYearAgo = evaluation.Time.AddYears(-1);
            // Only gaps inside the window from one year to 90 days before the evaluation time are
            // reported.
            DateTime threeMonthsAgo = evaluation.Time.AddDays(-90);

            List<SmallTimeInterval> sortedDownload = vehicle.DownloadedPeriodsInternal.Items.OrderBy(t => t.TimeBegin).ToList();

            if (sortedDownload.Count > 0)
            {
                var gaps = new List<(DateTime Start, DateTime End)>();


                // Periods are sorted by start, so each gap runs from one period's end to the next
                // period's start; overlapping periods give negative gaps that the one-day check
                // drops.
                for (int i = 0; i < sortedDownload.Count - 1; i++)
                    gaps.Add((sortedDownload[i].TimeEnd, sortedDownload[i + 1].TimeBegin));

                // The last gap runs from the final period's end up to the window's end; with no
                // downloads at all, no messages are produced.
                gaps.Add((sortedDownload[sortedDownload.Count - 1].TimeEnd, threeMonthsAgo));

                foreach (var gap in gaps)
                {
                    // Clamping example: a gap from 400 to 200 days ago becomes 365 to 200 days
                    // ago, while a gap from 100 to 30 days ago becomes 100 to 90 days ago.
                    DateTime effectiveStart = gap.Start > oneYearAgo ? gap.Start : oneYearAgo;
                    DateTime effectiveEnd = gap.End < threeMonthsAgo ? gap.End : threeMonthsAgo;

                    if ((effectiveEnd - effectiveStart).TotalDays >= 1)
                        evaluation.Messages.Add(CreateMissingDownloadMessage(effectiveStart, effectiveEnd));
                }
            }

            // The overview is calculated only after the evaluation is completed, and both are
            // saved together.
            await CompleteEvaluation(db, identity, evaluation);
            CalculateOverview(evaluation, overview);
            evaluation.Overview = overview;
            await vehicle_data.VehicleSaveEvaluationComplete(db, identity, evaluation);
        }

        public async Task VehicleEvaluateUnlock(mmConnection db, string identity)
        {
            // Any failure rolls back the load, save and sync, then rethrows with the original
            // stack trace.
            await db.BeginTransactionAsync();
            try
            {
                VehicleEvaluation? data = await vehicle_data.VehicleLoadEvaluationMetadata(db, identity);
                // A vehicle without stored metadata gets a new evaluation.
                data ??= new VehicleEvaluation();
                data.Time = DateTime.UtcNow;
                data.State = VehicleEvaluationState.ReadyForWork;
                data.EvaluationVersion = 24;

                await vehicle_data.VehicleSaveEvaluationMetadata(db, identity, data);
                await VehicleSyncEvaluationContext(db, identity, data);



                await db.CommitAsync();
            }
            catch (Exception ex)
            {
                await db.RollbackAsync();
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }
        internal async Task VehicleLoadMessageContexts(mmConnection client, string identity, VehicleEvaluation evaluation, bool evenIfSet = false)
        {
            if (evaluation == null)
                return;

            var context = await vehicle_data.VehicleLoadEvaluationContextMetadata(client, identity) ?? new();
            // Duplicate message identities in the stored context make ToDictionary throw.
            var messageContext = context.Messages.ToDictionary(t => t.Identity);

            foreach (var message in evaluation.Messages)
            {
                // Messages with no stored context get a new Unset context with a default comment;
                // this context is not saved here.
                if (!messageContext.TryGetValue(message.Identity, out var context_))
                {
                    context_ = new MessageContext
                    {
                        Identity = message.Identity,
                        State = MessageState.Unset,
                        Comment = lornerex.NorvaBex_Proj.CreateDefaultComment()
                    };
                }
                message.REF_Context = context_;

            }
        }

        /// <summary>
        /// Loads downloads whose file name contains both markers, oldest first by dbDateTime, and
        /// closes the connection before importing them.
        /// </summary>
        public async Task<int> rec(string Identity)
        {
            List<Vehicle_Download> downloads;
            using (var db = await vehicle_data.OpenConnectionAsync())
            {
                var vehi = await vehicle_data.GetVehicle_Downloads(db, Identity);
                downloads = vehi.Where(t => t.FileName.Contains("_SDD_") && t.FileName.Contains(".json")).OrderBy(t => t.dbDateTime).ToList();
            }
            int i = 0;
            foreach (var item in downloads)
            {
                // Polls every 500 ms until the importer is free, so files are imported one at a
                // time in order.
                while (downloadImporter.IsBusy())
                {
                    await Task.Delay(500);
                    continue;
                }
                await downloadImporter.Import(new FileData() { FileName = item.FileName, Bytes = item.Data }, true);
                i++;
            }
            // Called even when nothing was imported; the return value is the number of files
            // passed to Import.
            downloadImporter.Finish();

            return i;
        }
        public async Task VehicleDeleteBoth(string v)
        {
            using (var db = await vehicle_data.OpenConnectionAsync())
            {
                await db.BeginTransactionAsync();

                await vehicle_data.VehicleDeleteAsync(db, v);

                await db.CommitAsync();
            }
            // Runs only after the database deletion has been committed.
            await storageProvider.GetStorage().VehicleDeleteAsync(v);

        }

    }
}
