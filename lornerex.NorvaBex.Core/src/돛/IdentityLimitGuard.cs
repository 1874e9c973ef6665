namespace 돛
{
    using lornerex.MishmashDB;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    ///        Проверка лимитов числа водителей и транспортных средств.
    /// </summary>
    internal class IdentityLimitGuard
    {
        /// <summary>
        ///        Загружает идентификаторы водителей и транспортных средств из базы, если они ещё не загружены.
        /// </summary>
        /// <param name="connection">Соединение с базой.</param>
        private async Task LoadIdentitiesAsync(mmConnection connection)
        {
            // Loading happens once per instance; later calls reuse the sets, so rows added to the
            // database by other means afterwards are not seen here.
            if (this.loaded)
            {
                return;
            }
            var drivers = await this.owner.dbc.DriversLoad(connection);
            foreach (var driver in drivers)
            {
                // Null or empty identities are skipped so they never count toward the limit; the
                // set also collapses duplicate identities to one entry.
                if (!string.IsNullOrEmpty(driver.Identity))
                {
                    this.driverIdentities.Add(driver.Identity);
                }
            }
            var vehicles = await this.owner.dbc.VehiclesLoad(connection);
            foreach (var vehicle in vehicles)
            {
                if (!string.IsNullOrEmpty(vehicle.Identity))
                {
                    this.vehicleIdentities.Add(vehicle.Identity);
                }
            }
            // Set only after both loads succeed, so an exception in either query leaves the guard
            // unloaded and the next check retries from the start.
            this.loaded = true;
        }
        /// <summary>
        ///        Проверяет, что водитель укладывается в лимит.
        /// </summary>
        /// <param name="connection">Соединение с базой.</param>
        /// <param name="identity">Идентификатор водителя.</param>
        public async Task CheckDriverAsync(mmConnection connection, string identity)
        {
            await this.LoadIdentitiesAsync(connection);
            int limit = this.owner.dbb.돎();
            // Already above the limit (for example 12 known with a limit of 10): every check
            // fails, even for a known driver.
            if (this.driverIdentities.Count > limit)
            {
                throw new Exception(d.hb.돢돬() + this.driverIdentities.Count.ToString() + d.hb.돥() + limit.ToString() + d.hb.돢델());
            }
            // A known identity at exactly the limit passes, because it takes no new slot; only a
            // new one is refused once the count reaches the limit.
            if (!this.driverIdentities.Contains(identity))
            {
                // With a limit of 0 every unknown driver is refused.
                if (this.driverIdentities.Count >= limit)
                {
                    throw new Exception(d.hb.돢뎳() + this.driverIdentities.Count.ToString() + d.hb.돥() + limit.ToString() + d.hb.돢덹());
                }
            }
        }

        /// <summary>
        ///        Проверяет, что транспортное средство укладывается в лимит.
        /// </summary>
        /// <param name="connection">Соединение с базой.</param>
        /// <param name="identity">Идентификатор транспортного средства.</param>
        public async Task CheckVehicleAsync(mmConnection connection, string identity)
        {
            await this.LoadIdentitiesAsync(connection);
            int limit = this.owner.dbb.돛();
            // Same two-step rule as for drivers, applied to vehicle identities and the vehicle
            // limit.
            if (this.vehicleIdentities.Count > limit)
            {
                throw new Exception(d.hb.돢돬() + this.vehicleIdentities.Count.ToString() + d.hb.돥() + limit.ToString() + d.hb.돢뎺());
            }
            if (!this.vehicleIdentities.Contains(identity))
            {
                if (this.vehicleIdentities.Count >= limit)
                {
                    throw new Exception(d.hb.돢뎳() + this.vehicleIdentities.Count.ToString() + d.hb.돥() + limit.ToString() + d.hb.돢독());
                }
            }
        }

        /// <summary>
        ///        Регистрирует водителя, если идентификаторы уже загружены.
        /// </summary>
        /// <param name="identity">Идентификатор водителя.</param>
        public void AddDriver(string identity)
        {
            // Before the first load the call is ignored; the later load is expected to bring the
            // identity in from the database instead.
            if (this.loaded)
            {
                this.driverIdentities.Add(identity);
            }
        }

        /// <summary>
        ///        Регистрирует транспортное средство, если идентификаторы уже загружены.
        /// </summary>
        /// <param name="identity">Идентификатор транспортного средства.</param>
        public void AddVehicle(string identity)
        {
            // Ignored until loaded, like drivers; a duplicate identity leaves the count unchanged.
            if (this.loaded)
            {
                this.vehicleIdentities.Add(identity);
            }
        }

        // The names the readable import worker (lornerex.NorvaBex.Core.ExportWorker) calls.
        public Task PrepareDriver(mmConnection connection, string identity) => CheckDriverAsync(connection, identity);
        public Task PrepareVehicle(mmConnection connection, string identity) => CheckVehicleAsync(connection, identity);
        public void DriverImported(string identity) => AddDriver(identity);
        public void VehicleImported(string identity) => AddVehicle(identity);

        /// <summary>
        ///        Конструктор.
        /// </summary>
        public IdentityLimitGuard(돝 owner)
        {
            this.owner = owner;
        }

        /// <summary>
        ///        Владелец с доступом к лимитам и базе.
        /// </summary>
        private readonly 돝 owner;

        /// <summary>
        ///        Идентификаторы водителей.
        /// </summary>
        private readonly HashSet<string> driverIdentities = new HashSet<string>();

        /// <summary>
        ///        Идентификаторы транспортных средств.
        /// </summary>
        private readonly HashSet<string> vehicleIdentities = new HashSet<string>();

        /// <summary>
        ///        Признак загруженных идентификаторов.
        /// </summary>
        private bool loaded;
    }
}
