/*
 * Gathers queued files into driver and vehicle groups and hands them out one group at a time, each
 * with a database processing lock attached. Files are grouped by identity and rebuild flag, and a
 * running byte total tracks what is still held. One semaphore serializes adding, taking and
 * counting. `TotalBytes` is read without it, through `Interlocked`. `TakeNextAsync` tries driver
 * groups first and turns to vehicle groups only when no driver group could be locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Database.Define;
using lornerex.MishmashDB;
using 돛;

namespace lornerex.NorvaBex.Core.GdsWorker
{
    /// <summary>
    /// GDS 데이터 누적 관리자 (스레드 안전)
    /// </summary>
    internal class GdsDataAggregator
    {
        /// <summary>
        /// Guards both group lists with a count of one. The take methods keep it held while
        /// awaiting the database lock call, so any `AddAsync` or `CountAsync` waits until that call
        /// finishes.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        private System.Collections.Generic.List<QueuedFileGroup> driverGroups = new System.Collections.Generic.List<QueuedFileGroup>();
        private System.Collections.Generic.List<QueuedFileGroup> vehicleGroups = new System.Collections.Generic.List<QueuedFileGroup>();

        /// <summary>
        /// Sum of the byte lengths of files added and not yet taken. It is changed with
        /// `Interlocked` so `TotalBytes` can be read without the semaphore.
        /// </summary>
        private long totalBytes;
        public long TotalBytes => Interlocked.Read(ref totalBytes);

        // The names the readable import worker (ExportWorker) calls.
        public long GetQueuedBytes() => TotalBytes;
        public Task EnqueueAsync(QueuedFile data, bool rebuild) => AddAsync(data, rebuild);
        public Task<ImportBatch> DequeueAsync(API_DATABASE database) => TakeNextAsync(database);

        private List<QueuedFileGroup> DriverGroups
        {
            get => driverGroups;
            set => driverGroups = value;
        }
        private List<QueuedFileGroup> VehicleGroups
        {
            get => vehicleGroups;
            set => vehicleGroups = value;
        }
        private void AddDriverData(QueuedFile data, bool flag)
        {
            // A file joins an existing group only when both the identity and the rebuild flag
            // match. The same driver queued with rebuild false and then true ends up in two
            // separate groups.
            string c = data.GetInfo().DriverCardFileInfo.CardInformations.CardIdentification.ToDriverIdentity();
            foreach (QueuedFileGroup n in this.DriverGroups)
            {
                // The search is linear over the list and stops at the first match, so each
                // identity and flag pair has at most one group.
                if (n.GetIdentity() == c && n.GetRebuild() == flag)
                {
                    n.GetFiles().Add(data);
                    return;
                }
            }
            QueuedFileGroup group = new QueuedFileGroup();
            group.SetKind(ImportKind.덷);
            group.SetIdentity(c);
            group.SetRebuild(flag);
            group.GetFiles().Add(data);
            this.DriverGroups.Add(group);
        }
        private void AddVehicleData(QueuedFile data, bool flag)
        {
            // Vehicle grouping follows the same rules as driver grouping, keyed on the vehicle
            // identity.
            foreach (QueuedFileGroup n in this.VehicleGroups)
            {
                if ((n.GetIdentity() == data.GetInfo().VehicleFileInfo.Vehicle.Identity && n.GetRebuild() == flag))
                {
                    n.GetFiles().Add(data);
                    return;
                }
            }
            QueuedFileGroup group = new QueuedFileGroup();
            group.SetKind(ImportKind.돎);
            group.SetIdentity(data.GetInfo().VehicleFileInfo.Vehicle.Identity);
            group.SetRebuild(flag);
            group.GetFiles().Add(data);
            this.VehicleGroups.Add(group);
        }
        /// <summary>
        /// GDS 데이터 수신 시 누적 처리 (비동기 스레드 안전)
        /// </summary>
        public async Task AddAsync(QueuedFile data, bool flag = false)
        {
            await semaphore.WaitAsync();
            try
            {
                // DriverCardFileInfo 또는 VehicleFileInfo가 있는 경우만 처리
                if (data.GetInfo().DriverCardFileInfo != null)
                {
                    // A file carrying both driver card info and vehicle info is placed in a group
                    // in each list.
                    this.AddDriverData(data, flag);
                }
                if (data.GetInfo().VehicleFileInfo != null)
                {
                    this.AddVehicleData(data, flag);
                }
                // Null data or null bytes count as zero. A 512-byte file raises the total by 512
                // once per call, regardless of how many groups received it.
                Interlocked.Add(ref totalBytes, data.GetData()?.Bytes?.Length ?? 0);
            }
            finally
            {
                semaphore.Release();
            }
        }
        private async Task<ImportBatch> TakeDriverGroupAsync(API_DATABASE database)
        {
            await semaphore.WaitAsync();
            try
            {
                var result = new ImportBatch();
                // Iterates over a copy, so removing the chosen group does not disturb the
                // enumeration.
                foreach (QueuedFileGroup n in this.DriverGroups.ToList())
                {
                    try
                    {
                        // The group is set before the lock is requested. If lock acquisition
                        // throws, the empty catch moves on to the next group, which overwrites
                        // this value. The failed group stays queued for a later call.
                        result.SetGroup(n);
                        var mmLock = await database.DriverOpenDataProcessingLockAsync(n.GetIdentity());
                        result.SetProcessingLock(mmLock);
                        // The group leaves the list only after its lock is held, so a taken group
                        // always comes with its lock.
                        this.DriverGroups.Remove(n);
                        this.SubtractBytes(n);
                        return result;
                    }
                    catch
                    {
                    }
                }
                // Reached when the list is empty or every lock attempt threw.
                return null;
            }
            finally
            {
                semaphore.Release();
            }
        }
        private async Task<ImportBatch> TakeVehicleGroupAsync(API_DATABASE database)
        {
            await semaphore.WaitAsync();
            try
            {
                var result = new ImportBatch();
                // Mirrors the driver path, using the vehicle processing lock.
                foreach (QueuedFileGroup n in this.VehicleGroups.ToList())
                {
                    try
                    {
                        result.SetGroup(n);
                        var mmLock = await database.VehicleOpenDataProcessingLockAsync(n.GetIdentity());
                        result.SetProcessingLock(mmLock);
                        this.VehicleGroups.Remove(n);
                        this.SubtractBytes(n);
                        return result;
                    }
                    catch
                    {
                    }
                }
                return null;
            }
            finally
            {
                semaphore.Release();
            }
        }
        private void SubtractBytes(QueuedFileGroup group)
        {
            // Uses the same null-as-zero sizing as `AddAsync`, so removing a group subtracts
            // exactly what its files added.
            long num = 0;
            foreach (QueuedFile n in group.GetFiles())
            {
                num += (n.GetData()?.Bytes?.Length ?? 0);
            }
            Interlocked.Add(ref totalBytes, -num);
        }
        /// <summary>
        /// 처리 잠금을 얻은 누적 GDS 데이터 그룹 하나를 꺼내 목록에서 제거 (비동기 스레드 안전)
        /// </summary>
        public async Task<ImportBatch> TakeNextAsync(API_DATABASE database)
        {
            // Each take method acquires the semaphore separately, so other calls may run between
            // the driver attempt and the vehicle attempt.
            var driverResult = await this.TakeDriverGroupAsync(database);
            if (driverResult != null)
            {
                return driverResult;
            }
            var vehicleResult = await this.TakeVehicleGroupAsync(database);
            if (vehicleResult != null)
            {
                return vehicleResult;
            }

            // Null means nothing could be taken, either because nothing is queued or because every
            // lock attempt failed.
            return null;
        }

        /// <summary>
        /// 누적 데이터 개수를 반환 (스레드 안전)
        /// </summary>
        public async Task<int> CountAsync()
        {
            await semaphore.WaitAsync();
            try
            {
                int total = 0;
                // Counts files, not groups or bytes. A file held in both lists is counted twice.
                foreach (var group in DriverGroups)
                {
                    total += group.GetFiles().Count;
                }
                foreach (var group in VehicleGroups)
                {
                    total += group.GetFiles().Count;
                }
                return total;
            }
            finally
            {
                semaphore.Release();
            }
        }
    }
}
