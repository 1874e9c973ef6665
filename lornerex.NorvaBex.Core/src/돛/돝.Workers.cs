using System;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace 돛
{
    /// <summary>
    /// The jobs of the core that its workers and the API reach under these names: the dashboard's
    /// loads, decoding and re-importing the
    /// stored files (evaluator 뎨, import worker ImportWorker).
    /// </summary>
    internal partial class 돝
    {
        /// <summary>The vehicle cache of the dashboard worker, reached as _Agent_Vehicles.Current().</summary>
        private DashboardWorker _Agent_Vehicles => dbh;

        internal Task<Driver> 덷(string identity, bool loadDocuments, bool loadData, bool loadEvaluation, bool waitForProcessing)
            => LoadDriverAsync(identity, loadDocuments, loadData, loadEvaluation, waitForProcessing);

        internal Task<Vehicle> 덷(string identity, bool checkAvailable, bool loadData, bool loadEvaluation)
            => LoadVehicle(identity, checkAvailable, loadData, loadEvaluation);

        public async Task<FileInfo> GetDriverCardDecodedData(string driverIdentity, string fullCardNumber, string fileHash)
        {
            DriverCard_Download download = await GetDriverCardFileData(driverIdentity, fullCardNumber, fileHash);
            if (download?.Data == null) return null;
            return dbd.덷(new FileData { FileName = download.FileName, Bytes = download.Data }, new 뎨.ep { 덷 = true });
        }

        public async Task<FileInfo> GetVehicleUnitDecodedData(string vehicleIdentity, string fileHash)
        {
            Vehicle_Download download = await GetVehicleUnitFileData(vehicleIdentity, fileHash);
            if (download?.Data == null) return null;
            return dbd.덷(new FileData { FileName = download.FileName, Bytes = download.Data }, new 뎨.ep { 덷 = true });
        }

        /// <summary>Queues every stored card file of the driver for import again; returns how many.</summary>
        public async Task<int> DriverCardRebuildData(string driverIdentity)
        {
            int count = 0;
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                foreach (DriverCard card in await dbc.DriverLoadCardDownloads(connection, driverIdentity))
                {
                    foreach (DriverCard_Download download in card.Downloads)
                    {
                        if (download.Data == null) continue;
                        await dbe.덷(new FileData { FileName = download.FileName, Bytes = download.Data }, true);
                        count++;
                    }
                }
            }
            dbe.돇();
            return count;
        }

        /// <summary>Queues every stored vehicle-unit file of the vehicle for import again; returns how many.</summary>
        public async Task<int> VehicleUnitRebuildData(string vehicleIdentity)
        {
            int count = 0;
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                foreach (Vehicle_Download download in await dbc.GetVehicle_Downloads(connection, vehicleIdentity))
                {
                    Vehicle_Download stored = download.Data != null ? download : await dbc.VehicleLoadDownload(connection, vehicleIdentity, download.FileHash);
                    if (stored?.Data == null) continue;
                    await dbe.덷(new FileData { FileName = stored.FileName, Bytes = stored.Data }, true);
                    count++;
                }
            }
            dbe.돇();
            return count;
        }
    }
}
