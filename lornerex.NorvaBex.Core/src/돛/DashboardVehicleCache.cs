/*
 * Keeps an in-memory map of dashboard vehicles keyed by identity, with every access to the map,
 * the pending set and the refresh flag going through one semaphore. Callers queue ids or request a
 * full refresh, and nothing is loaded until RefreshAsync runs. RefreshAsync optionally reloads the
 * full vehicle list to drop vanished entries and queue all current ones, drains the pending set,
 * then rebuilds each queued vehicle in parallel outside the lock. Readers get the count, or the
 * whole list when lastChange is later than a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using 돍;

namespace 돛
{
    internal class DashboardVehicleCache
    {
        // The names the core and the dashboard call.
        public bool 덷() => IsUpdating;

        /// <summary>
        /// Like Refresh and Publish, this only queues the id; the vehicle is rebuilt on the next
        /// RefreshAsync.
        /// </summary>
        public Task 덷(string id) => EnqueueAsync(id);

        public Task Refresh(string id) => EnqueueAsync(id);

        public Task Publish(string id) => EnqueueAsync(id);

        // The dashboard monitor's names (NorvaBex.Receiver).
        public Task<int> CountAsync() => GetCountAsync();
        public Task<List<DashBoardVehicle>> GetSinceAsync(DateTime since) => GetChangedSinceAsync(since);
        public Task ReloadAsync() => RequestRefreshAsync();
        public Task UpdateAsync(돝 context) => RefreshAsync(context);

        /// <summary>
        /// A semaphore rather than a lock statement, because RefreshAsync awaits database calls
        /// while holding it.
        /// </summary>
        private readonly SemaphoreSlim syncLock = new SemaphoreSlim(1, 1);
        private readonly Dictionary<string, DashBoardVehicle> vehicles = new Dictionary<string, DashBoardVehicle>();
        /// <summary>
        /// A set, so an id queued several times before a refresh is rebuilt once.
        /// </summary>
        private readonly HashSet<string> pendingIds = new HashSet<string>();
        /// <summary>
        /// Starting at MinValue, GetChangedSinceAsync returns null for any time until the first
        /// change.
        /// </summary>
        private DateTime lastChange = DateTime.MinValue;
        /// <summary>
        /// Changed only through Interlocked, so IsUpdating can read it without the semaphore.
        /// </summary>
        private int activeUpdates;
        private bool refreshRequested;

        public bool IsUpdating
        {
            get { return this.activeUpdates > 0; }
        }

        public async Task<int> GetCountAsync()
        {
            await this.syncLock.WaitAsync();
            try { return this.vehicles.Count; }
            finally { this.syncLock.Release(); }
        }

        public async Task<List<DashBoardVehicle>> GetChangedSinceAsync(DateTime since)
        {
            await this.syncLock.WaitAsync();
            try
            {
                // Returns null, not an empty list, when nothing changed after since: with
                // lastChange 10:00, since 10:00 gives null and since 09:59 gives every cached
                // vehicle.
                if (this.lastChange <= since) return null;
                return this.vehicles.Values.ToList();
            }
            finally
            {
                this.syncLock.Release();
            }
        }

        private async Task<DashBoardVehicle> LoadVehicleAsync(돝 context, mmConnection connection, string id)
        {
            Vehicle vehicle = await context.덷(id, false, false, false);
            // A null here makes UpdateVehicleAsync drop the id from the cache.
            if (vehicle == null) return null;

            DashBoardVehicle v = new DashBoardVehicle
            {
                Identity = vehicle.Identity,
                Identification = vehicle.Identification,
                Archived = vehicle.Archived,
                Documents = vehicle.Documents
            };

            VehicleEvaluationOverview dbOverview = await context.dbc.VehicleLoadEvaluationOverview(connection, id);
            v.EvaluationOverview = dbOverview;
            // Keeps the overview non-null so CoreClock.덷 below always gets an object.
            if (v.EvaluationOverview == null) v.EvaluationOverview = new VehicleEvaluationOverview();

            VehicleEvaluation evaluation = await context.dbc.VehicleLoadEvaluationMetadata(connection, id);
            // Without evaluation metadata, State and LastEvaluationTime keep their defaults.
            if (evaluation != null)
            {
                v.State = evaluation.State;
                v.LastEvaluationTime = evaluation.Time;
                CoreClock.덷(v.EvaluationOverview, evaluation.Time, vehicle.Archived);
            }

            return v;
        }

        public async Task RefreshAsync(돝 context)
        {
            List<string> pendingGuids;
            await this.syncLock.WaitAsync();
            try
            {
                if (this.refreshRequested)
                {
                    this.refreshRequested = false;

                    mmConnection h = await context.dbc.OpenConnectionAsync();
                    try
                    {
                        List<Vehicle> all = await context.dbc.VehiclesLoad(h);
                        HashSet<string> vehCache = new HashSet<string>(all.Select(v => v.Identity));

                        // Collected with ToList first, since removing from the dictionary while
                        // enumerating its Keys would throw.
                        var keysToRemove = this.vehicles.Keys.Where(k => !vehCache.Contains(k)).ToList();
                        foreach (var k in keysToRemove) this.vehicles.Remove(k);
                        // Every listed vehicle is queued, not only new ones, so a full refresh
                        // rebuilds the whole cache.
                        foreach (var v in all) this.pendingIds.Add(v.Identity);

                        if (keysToRemove.Count > 0 || all.Count > 0) this.lastChange = DateTime.UtcNow;
                    }
                    finally
                    {
                        if (h != null) h.Dispose();
                    }
                }

                // Returning here still releases the semaphore through the finally.
                if (this.pendingIds.Count == 0) return;
                pendingGuids = this.pendingIds.ToList();
                this.pendingIds.Clear();
            }
            finally
            {
                this.syncLock.Release();
            }

            // Runs after the release because each UpdateVehicleAsync waits on the same semaphore
            // and would otherwise deadlock.
            await Task.WhenAll(pendingGuids.Select(id => UpdateVehicleAsync(context, id)));
        }

        public async Task RequestRefreshAsync()
        {
            await this.syncLock.WaitAsync();
            try { this.refreshRequested = true; }
            finally { this.syncLock.Release(); }
        }

        public async Task EnqueueAsync(string id)
        {
            await this.syncLock.WaitAsync();
            try { this.pendingIds.Add(id); }
            finally { this.syncLock.Release(); }
        }

        private async Task UpdateVehicleAsync(돝 context, string id)
        {
            // Counted before the database work so IsUpdating stays true for the whole rebuild.
            Interlocked.Increment(ref this.activeUpdates);
            try
            {
                mmConnection dbConn = null;
                try
                {
                    dbConn = await context.dbc.OpenConnectionAsync();
                    DashBoardVehicle dashboardVehicle = await LoadVehicleAsync(context, dbConn, id);

                    if (dashboardVehicle == null)
                    {
                        await this.syncLock.WaitAsync();
                        // lastChange moves only if the id was actually cached.
                        try { if (this.vehicles.Remove(id)) this.lastChange = DateTime.UtcNow; }
                        finally { this.syncLock.Release(); }
                    }
                    else
                    {
                        await this.syncLock.WaitAsync();
                        try
                        {
                            dashboardVehicle.LastUpdate = DateTime.UtcNow;
                            this.vehicles[id] = dashboardVehicle;
                            this.lastChange = DateTime.UtcNow;
                        }
                        finally { this.syncLock.Release(); }
                    }
                }
                catch (Exception x)
                {
                    // Logged and swallowed, so one failing vehicle does not fault the
                    // Task.WhenAll; its cached entry stays as it was.
                    context.day?.WriteError(d.hb.돢뎜() + id + d.hb.돢돖() + x.Message, d.hb.돏(), ConsoleColor.Red);
                }
                finally
                {
                    if (dbConn != null) dbConn.Dispose();
                }

            }
            finally
            {
                // Paired with the increment even when the error log itself throws.
                Interlocked.Decrement(ref this.activeUpdates);
            }
        }
    }
}
