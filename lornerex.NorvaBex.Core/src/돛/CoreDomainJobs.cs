using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace 돛
{
	/// <summary>
	/// The driver, vehicle and document jobs API_WELMERIO_CORE asks of the company and that the
	/// company database (API_DATABASE) serves, written like the company's other jobs.
	/// </summary>
	internal partial class 돝
	{
		/// <summary>
		/// The company database under the name the setting, user and account jobs use.
		/// </summary>
		private API_DATABASE bmNorvaBexDB => dbc;

		private string backupFolder;

		/// <summary>
		/// Takes the backup folder the program's settings name (sent after each login).
		/// </summary>
		public void EnableBackupFolderSetAPI(string folder) => backupFolder = folder;

		/// <summary>Sets or clears the driver's archived state and queues it for evaluation (CalculationTriggers).</summary>
		public Task DriverArchive(string driverIdentity, bool archived) => dbi.SetDriverArchived(driverIdentity, archived);

		public async Task DriverDelete(string driverIdentity)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				await connection.BeginTransactionAsync();
				await dbc.DriverDeleteAsync(connection, driverIdentity);
				await connection.CommitAsync();
			}
		}

		public async Task VehicleUnitDelete(string vehicleIdentity)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				await connection.BeginTransactionAsync();
				await dbc.VehicleDeleteAsync(connection, vehicleIdentity);
				await connection.CommitAsync();
			}
		}

		public async Task DriverDocumentSave(string driverIdentity, DriverDocument document)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				await connection.BeginTransactionAsync();
				await dbc.DriverDocumentSaveAsync(connection, driverIdentity, document);
				await connection.CommitAsync();
			}
		}

		public async Task DriverDocumentDelete(string driverIdentity, string documentIdentity)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				await connection.BeginTransactionAsync();
				await dbc.DriverDocumentDeleteAsync(connection, driverIdentity, documentIdentity);
				await connection.CommitAsync();
			}
		}

		/// <summary>
		/// The driver's card downloads of all cards in the time range (MinValue bounds: open).
		/// </summary>
		public async Task<List<DriverCard_Download>> GetDriverCardDownloads(string driverIdentity, DateTime timeBegin, DateTime timeEnd)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				List<DriverCard> cards = await dbc.DriverLoadCardDownloadsInfo(connection, driverIdentity);
				return FilterByTime(cards.SelectMany(card => card.Downloads), download => download.LastCardDownload, timeBegin, timeEnd);
			}
		}

		public async Task<DriverCard_Download> GetDriverCardFileData(string driverIdentity, string fullCardNumber, string fileHash)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				return await dbc.DriverLoadCardDownload(connection, driverIdentity, fullCardNumber, fileHash);
			}
		}

		public async Task<Vehicle_Download> GetVehicleUnitFileData(string vehicleIdentity, string fileHash)
		{
			using (mmConnection connection = await dbc.OpenConnectionAsync())
			{
				return await dbc.VehicleLoadDownload(connection, vehicleIdentity, fileHash);
			}
		}
	}
}
