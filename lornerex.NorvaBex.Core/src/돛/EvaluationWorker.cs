/*
 * Runs a background loop that evaluates drivers and vehicles one at a time. Ids come from two
 * sources: ids queued in memory through the public queue methods, and records whose stored
 * evaluation state is waiting. For each id, a data-processing lock and an evaluation lock are held
 * while owner.돎 or owner.돇 runs on a fresh connection; then both locks are released and owner.dbh
 * is called with the id. currentDriverId and currentVehicleId mark the id under work, so the count
 * and lookup methods include it. Work resumes queued ids on every 100 ms pass and scans the
 * database only when nextRunUtc has passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using 뎿 = lornerex.NorvaBex.Core.LockManager;
using 뎭 = lornerex.NorvaBex.Core.LockEntry;

namespace 돛
{
    /// <summary>
    /// The current ids are set just before an evaluation and cleared in finally blocks, so a failed
    /// run does not leave an id marked as busy.
    /// </summary>
    class EvaluationWorker : bbBackgroundTask_ths
    {
        // ================================================================
        // 필드
        // ================================================================

        private 돝 owner;
        private string? currentDriverId;   // 현재 처리 중인 운전자 식별자
        private string? currentVehicleId;  // 현재 처리 중인 차량 식별자
        /// <summary>
        /// MinValue makes the first loop pass scan the database at once; resumes and scans later
        /// push it forward by 3 or 30 seconds.
        /// </summary>
        private DateTime nextRunUtc = DateTime.MinValue; // 다음 평가 실행 예정 시각

        /// <summary>
        /// Filled by 덷 and drained by ResumeDriverAsync through TryLockNextDriverAsync.
        /// </summary>
        private readonly 뎿 driverLocks = new 뎿();   // 운전자 식별자 + 평가 잠금
        /// <summary>
        /// Filled by 돎 and drained by ResumeVehicleAsync through TryLockNextVehicleAsync.
        /// </summary>
        private readonly 뎿 vehicleLocks = new 뎿();  // 차량 식별자 + 평가 잠금

        /// <summary>
        /// owner supplies the dbc object used for connections and locks, and the dbh object called
        /// after each evaluation.
        /// </summary>
        public EvaluationWorker(돝 owner, bbAppProgress_ths? progress = null) :
            base(d.hb.뎓뎆(), progress)
        {
            this.owner = owner;
        }

        private 뎿 DriverLocks => driverLocks;

        private 뎿 VehicleLocks => vehicleLocks;

        // ================================================================
        // 작업 건수
        // ================================================================

        public async Task<int> 돛()
        {
            // Counts the queued driver ids, then adds one for each evaluation in progress; e.g. 2
            // queued drivers while a vehicle runs gives 3.
            int result = 0;
            result += await DriverLocks.GetCountAsync();

            if (currentDriverId != null) result++;
            if (currentVehicleId != null) result++;

            return result;
        }

        /// <summary>
        /// Queues a driver id in memory; ResumeDriverAsync picks it up on a later loop pass without
        /// waiting for nextRunUtc.
        /// </summary>
        public async Task 덷(string driverId)
        {
            await DriverLocks.AddAsync(driverId);
        }

        /// <summary>Marks the driver for evaluation (as CalculationTriggers calls it).</summary>
        public Task TriggerDriverAsync(string driverId) => 덷(driverId);

        /// <summary>Marks the driver or vehicle for evaluation (as the readable import worker ExportWorker calls it).</summary>
        public Task QueueDriver(string driverId) => 덷(driverId);
        public Task QueueVehicle(string vehicleId) => 돎(vehicleId);

        /// <summary>
        /// Queues a vehicle id in memory; ResumeVehicleAsync picks it up on a later loop pass.
        /// </summary>
        public async Task 돎(string vehicleId)
        {
            await VehicleLocks.AddAsync(vehicleId);
        }

        /// <summary>
        /// True while the driver is either queued or being evaluated right now; an id found by the
        /// database scan counts only during its run.
        /// </summary>
        public async Task<bool> 돛(string driverId)
        {
            if (await DriverLocks.ContainsAsync(driverId))
                return true;
            return currentDriverId == driverId;
        }

        /// <summary>
        /// Same check as the driver lookup, against VehicleLocks and currentVehicleId.
        /// </summary>
        public async Task<bool> 돇(string vehicleId)
        {
            if (await VehicleLocks.ContainsAsync(vehicleId))
                return true;
            return currentVehicleId == vehicleId;
        }

        // ================================================================
        // 개별 처리
        // ================================================================

        private async Task RunDriverAsync(string driverId)
        {
            using mmConnection dbc1 = await owner.dbc.OpenConnectionAsync();
            // The using declaration disposes the connection after the catch block, so the rollback
            // still runs on an open connection.
            try
            {
                // Times only the evaluation call; the elapsed milliseconds go into the progress
                // message.
                Stopwatch sw = Stopwatch.StartNew();
                await owner.돎(dbc1, driverId);
                sw.Stop();
                Progress.WriteMessage($"{d.hb.돢돏()}{driverId}{d.hb.돢돀()}{sw.ElapsedMilliseconds}{d.hb.돢뎚()}", System.ConsoleColor.White);
            }
            catch (Exception e)
            {
                Progress.WriteError(string.Concat(d.hb.돢뎓(), e.Message), d.hb.돏(), System.ConsoleColor.Red);
                // The exception is logged and swallowed, so the caller's finally block and the
                // loop carry on; any transaction left open by the failed evaluation is rolled
                // back.
                if (dbc1.HasActiveTransaction)
                    await dbc1.RollbackAsync();
            }
        }

        /// <summary>
        /// Same steps as RunDriverAsync, but calls owner.돇 for the vehicle id.
        /// </summary>
        private async Task RunVehicleAsync(string vehicleId)
        {
            using mmConnection dbc1 = await owner.dbc.OpenConnectionAsync();
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                await owner.돇(dbc1, vehicleId);
                sw.Stop();
                Progress.WriteMessage($"{d.hb.돢돏()}{vehicleId}{d.hb.돢돀()}{sw.ElapsedMilliseconds}{d.hb.돢뎚()}", System.ConsoleColor.White);
            }
            catch (Exception e)
            {
                Progress.WriteError(string.Concat(d.hb.돢뎓(), e.Message), d.hb.돏(), System.ConsoleColor.Red);
                if (dbc1.HasActiveTransaction)
                    await dbc1.RollbackAsync();
            }
        }

        // ================================================================
        // 대기 중인 평가 검색 + 잠금
        // ================================================================

        private async Task<뎭?> FindWaitingDriverAsync()
        {
            try
            {
                // This connection is used only to read the list and the metadata; the locks are
                // opened through owner.dbc by id.
                using (mmConnection dbc1 = await owner.dbc.OpenConnectionAsync())
                {
                    List<Driver> drivers = await owner.dbc.DriversLoad(dbc1);
                    foreach (Driver driver in drivers)
                    {
                        DriverEvaluation? ev = await owner.dbc.DriverLoadEvaluationMetadata(dbc1, driver.Identity);
                        // Skips records without metadata and records whose state is anything other
                        // than waiting.
                        if (ev == null || ev.State != DriverEvaluationState.waiting)
                            continue;

                        try
                        {
                            뎭 entry = new 뎭();
                            entry.SetId(driver.Identity);
                            // The data-processing lock is taken before the evaluation lock;
                            // callers release them in the reverse order.
                            entry.SetDataProcessingLock(await owner.dbc.DriverOpenDataProcessingLockAsync(driver.Identity));
                            entry.SetEvaluationLock(await owner.dbc.DriverOpenEvaluationLockAsync(driver.Identity));
                            // Returns on the first driver whose two lock calls succeed, so one
                            // scan yields at most one entry and later waiting drivers wait for the
                            // next scan.
                            return entry;
                        }
                        catch (Exception e)
                        {
                            // A failed lock call is logged as a warning, and the scan moves on to
                            // the next driver.
                            Progress.WriteWarning(string.Concat(d.hb.돢덵(), e.Message), System.ConsoleColor.Yellow);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure while loading the list ends the scan; returning null makes the caller
                // treat it as nothing to do.
                Progress.WriteError(string.Concat(d.hb.돢돒(), e.Message), d.hb.돏(), System.ConsoleColor.Red);
            }
            return null;
        }

        /// <summary>
        /// Mirrors FindWaitingDriverAsync for vehicles, with its own error message.
        /// </summary>
        private async Task<뎭?> FindWaitingVehicleAsync()
        {
            try
            {
                using (mmConnection dbc1 = await owner.dbc.OpenConnectionAsync())
                {
                    List<Vehicle> vehicles = await owner.dbc.VehiclesLoad(dbc1);
                    foreach (Vehicle vehicle in vehicles)
                    {
                        VehicleEvaluation? ev = await owner.dbc.VehicleLoadEvaluationMetadata(dbc1, vehicle.Identity);
                        if (ev == null || ev.State != VehicleEvaluationState.waiting)
                            continue;

                        try
                        {
                            뎭 entry = new 뎭();
                            entry.SetId(vehicle.Identity);
                            entry.SetDataProcessingLock(await owner.dbc.VehicleOpenDataProcessingLockAsync(vehicle.Identity));
                            entry.SetEvaluationLock(await owner.dbc.VehicleOpenEvaluationLockAsync(vehicle.Identity));
                            return entry;
                        }
                        catch (Exception e)
                        {
                            Progress.WriteWarning(string.Concat(d.hb.돢덵(), e.Message), System.ConsoleColor.Yellow);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Progress.WriteError(string.Concat(d.hb.돢돔(), e.Message), d.hb.돏(), System.ConsoleColor.Red);
            }
            return null;
        }

        // ================================================================
        // 보류된 항목 재개
        // ================================================================

        private async Task ResumeDriverAsync()
        {
            try
            {
                // Takes the next queued driver id together with its locks; null means there is
                // nothing to resume this pass.
                뎭? entry = await DriverLocks.TryLockNextDriverAsync(owner.dbc);
                if (entry != null)
                {
                    try
                    {
                        currentDriverId = entry.GetId();
                        await RunDriverAsync(entry.GetId());
                    }
                    finally
                    {
                        // Runs even if the evaluation throws: it clears the busy marker, releases
                        // the evaluation lock and then the data-processing lock, and then calls
                        // owner.dbh for the id.
                        currentDriverId = null;
                        await entry.GetEvaluationLock().DisposeAsync();
                        await entry.GetDataProcessingLock().DisposeAsync();
                        await owner.dbh.덷().덷(entry.GetId());
                        // Pushes the next database scan 3 seconds out, so a steady stream of
                        // queued ids defers scanning; e.g. a resume at 12.0 s blocks scanning
                        // until 15.0 s.
                        nextRunUtc = DateTime.UtcNow.AddSeconds(3);
                    }
                }
            }
            catch (Exception e)
            {
                // If a lock release or the dbh call throws, the remaining finally steps are
                // skipped and the error is only logged here.
                Progress.WriteError(string.Concat(d.hb.돢뎴(), e.Message, d.hb.뎚뎁()), d.hb.돏(), System.ConsoleColor.Red);
            }
        }

        /// <summary>
        /// Vehicle counterpart of ResumeDriverAsync, using VehicleLocks and owner.dbh.돎().
        /// </summary>
        private async Task ResumeVehicleAsync()
        {
            try
            {
                뎭? entry = await VehicleLocks.TryLockNextVehicleAsync(owner.dbc);
                if (entry != null)
                {
                    try
                    {
                        currentVehicleId = entry.GetId();
                        await RunVehicleAsync(entry.GetId());
                    }
                    finally
                    {
                        currentVehicleId = null;
                        await entry.GetEvaluationLock().DisposeAsync();
                        await entry.GetDataProcessingLock().DisposeAsync();
                        await owner.dbh.돎().덷(entry.GetId());
                        nextRunUtc = DateTime.UtcNow.AddSeconds(3);
                    }
                }
            }
            catch (Exception e)
            {
                Progress.WriteError(string.Concat(d.hb.돢뎴(), e.Message, d.hb.뎚뎁()), d.hb.돏(), System.ConsoleColor.Red);
            }
        }

        // ================================================================
        // 1건 처리
        // ================================================================

        private async Task<bool> ProcessNextDriverAsync()
        {
            // Reports whether a waiting driver was found and locked, even if its evaluation then
            // failed; Work uses this to choose the 3 or 30 second delay.
            bool processed = false;
            try
            {
                뎭? entry = await FindWaitingDriverAsync();
                if (entry != null)
                {
                    try
                    {
                        processed = true;
                        currentDriverId = entry.GetId();
                        await RunDriverAsync(entry.GetId());
                    }
                    finally
                    {
                        // Unlike the resume path, this does not touch nextRunUtc; Work sets it
                        // after both scans.
                        currentDriverId = null;
                        await entry.GetEvaluationLock().DisposeAsync();
                        await entry.GetDataProcessingLock().DisposeAsync();
                        await owner.dbh.덷().덷(entry.GetId());
                    }
                }
            }
            catch (Exception e)
            {
                Progress.WriteError(string.Concat(d.hb.돢돢(), e.Message, d.hb.뎚뎁()), d.hb.돏(), System.ConsoleColor.Red);
            }
            return processed;
        }

        /// <summary>
        /// Vehicle counterpart of ProcessNextDriverAsync.
        /// </summary>
        private async Task<bool> ProcessNextVehicleAsync()
        {
            bool processed = false;
            try
            {
                뎭? entry = await FindWaitingVehicleAsync();
                if (entry != null)
                {
                    try
                    {
                        processed = true;
                        currentVehicleId = entry.GetId();
                        await RunVehicleAsync(entry.GetId());
                    }
                    finally
                    {
                        currentVehicleId = null;
                        await entry.GetEvaluationLock().DisposeAsync();
                        await entry.GetDataProcessingLock().DisposeAsync();
                        await owner.dbh.돎().덷(entry.GetId());
                    }
                }
            }
            catch (Exception e)
            {
                Progress.WriteError(string.Concat(d.hb.돢뎽(), e.Message, d.hb.뎚뎁()), d.hb.돏(), System.ConsoleColor.Red);
            }
            return processed;
        }

        // ================================================================
        // Work 메인 루프
        // ================================================================

        protected override async Task Work()
        {
            Progress.WriteMessage(string.Concat(d.hb.돢뎙(), owner.dbc.CompanyID), System.ConsoleColor.White);

            // Each pass resumes queued ids, scans the database only when nextRunUtc has passed,
            // then sleeps 100 ms; cancellation is checked only between passes.
            while (!IsCanceled)
            {
                await ResumeDriverAsync();
                await ResumeVehicleAsync();

                // Example: a scan at t=0 that finds nothing sets nextRunUtc to t+30 s, so the next
                // passes, about 300 of them, only resume queued ids.
                if (nextRunUtc < DateTime.UtcNow)
                {
                    bool processed = false;
                    // Both scans run on every due pass; finding a driver does not skip the vehicle
                    // scan.
                    if (await ProcessNextDriverAsync())
                    {
                        processed = true;
                    }
                    if (await ProcessNextVehicleAsync())
                    {
                        processed = true;
                    }

                    // 처리한 건이 있으면 3초, 없으면 30초 후 다시 확인
                    if (processed)
                        nextRunUtc = DateTime.UtcNow.AddSeconds(3);
                    else
                        nextRunUtc = DateTime.UtcNow.AddSeconds(30);
                }

                await Task.Delay(100);
            }

            // Reached only after cancellation ends the loop.
            Progress.WriteMessage(string.Concat(d.hb.돢뎛(), owner.dbc.CompanyID), System.ConsoleColor.White);
        }
    }
}
