/*
 * Loads and saves driver records, opening one database connection per call except in
 * SaveEvaluationStateAsync, which uses the caller's connection. Card downloads are flattened into
 * one list sorted by time. A driver is read as metadata first, then only the parts the flags ask
 * for, optionally after polling through WaitForProcessingAsync. Saving runs in a transaction, and
 * the follow-up calls run only after the commit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
	internal partial class 돝
	{
		public async Task<List<DriverDownloadFileInfo>> LoadCardDownloadFilesAsync(string driverIdentity)
		{
			List<DriverDownloadFileInfo> driverDownloadFileInfos;
			// The using block disposes the connection after all reads, including when one throws.
			using (mmConnection db = await this.dbc.OpenConnectionAsync())
			{
				List<DriverCard> driverCards = await this.dbc.DriverLoadCardDownloadsInfo(db, driverIdentity);
				List<DriverDownloadFileInfo> files = new List<DriverDownloadFileInfo>();
				foreach (DriverCard driverCard in driverCards)
				{
					foreach (DriverCard_Download driverCard_Download in driverCard.Downloads)
					{
						files.Add(new DriverDownloadFileInfo
						{
							FullCardNumber = driverCard.FullCardNumber,
							FileHash = driverCard_Download.FileHash,
							DownloadTime = driverCard_Download.LastCardDownload,
							FileName = driverCard_Download.FileName
						});
					}
				}
				// Sorts ascending by DownloadTime, so the oldest download comes first. List.Sort
				// is unstable, so entries with equal times keep no guaranteed order.
				files.Sort((DriverDownloadFileInfo file_x, DriverDownloadFileInfo file_y) => file_x.DownloadTime.CompareTo(file_y.DownloadTime));
				driverDownloadFileInfos = files;
			}
			return driverDownloadFileInfos;
		}

		public async Task<Driver> LoadDriverAsync(string identity, bool loadDocuments, bool loadData, bool loadEvaluation, bool waitForProcessing)
		{
			if (waitForProcessing)
			{
				// Waits up to 20 seconds. On timeout it throws before any database read.
				if (!(await this.WaitForProcessingAsync(identity, 20)))
				{
					throw new Exception(d.hb.돔뎢());
				}
			}
			Driver driver;
			using (mmConnection db = await this.dbc.OpenConnectionAsync())
			{
				Driver loadedDriver = await this.dbc.DriverLoadMetadataOnly(db, identity);
				// A null here means no driver was found, so the method returns null and loads no
				// parts and no company.
				if (loadedDriver != null)
				{
					if (loadDocuments)
					{
						loadedDriver.Documents = await this.dbc.DriverLoadDocuments(db, identity);
					}
					if (loadData)
					{
						loadedDriver.DriverData = await this.dbc.DriverLoadData(db, identity);
					}
					if (loadEvaluation)
					{
						loadedDriver.Evaluation = await this.dbc.DriverLoadEvaluationComplete(db, identity);
						if (loadedDriver.Evaluation != null)
						{
							await this.돛(db, identity, loadedDriver.Evaluation);
							this.dbd.덷(loadedDriver, loadedDriver.Evaluation);
							if (loadedDriver.Evaluation.Overview != null)
							{
								덷(loadedDriver.Evaluation, loadedDriver.Evaluation.Overview);
							}
						}
					}
					// Both regulation sets are computed after the optional parts are filled in,
					// using the company loaded from dbc.CompanyID.
					Company company = await this.dbc.CompanyLoad(db, this.dbc.CompanyID);
					loadedDriver.InheritedRegulations = RegulationRegistry.돎(loadedDriver, company);
					loadedDriver.EffectiveRegulations = RegulationRegistry.덷(loadedDriver, company);
				}
				driver = loadedDriver;
			}
			return driver;
		}

		public async Task<bool> WaitForProcessingAsync(string identity, int timeoutSeconds)
		{
			// With 20 seconds and a 100 ms delay, the loop checks about 200 times. A timeout of
			// zero or less skips the loop and returns false.
			DateTime deadline = DateTime.UtcNow.AddSeconds((double)timeoutSeconds);
			await this.dbf.덷(identity);
			while (DateTime.UtcNow < deadline)
			{
				if (!(await this.dbf.돛(identity)))
				{
					return true;
				}
				await Task.Delay(100);
			}
			return false;
		}

		public async Task SaveDriverAsync(Driver driverToSave, bool metadataOnly)
		{
			using (mmConnection db = await this.dbc.OpenConnectionAsync())
			{
				await db.BeginTransactionAsync();
				Driver driver = await this.dbc.DriverLoadMetadataOnly(db, driverToSave.Identity);
				// The stored metadata is read inside the transaction before the write. For a new
				// driver the flag stays false.
				bool flag = driver != null && 덷(driver, driverToSave);
				mmSaveOptions mmSaveOptions = mmSaveOptions.MetadataOnly;
				if (!metadataOnly)
				{
					mmSaveOptions = mmSaveOptions.Upsert;
				}
				await this.dbc.DriverSaveAsync(db, driverToSave, mmSaveOptions);
				await db.CommitAsync();
				// These calls come after CommitAsync, so they are skipped if the commit throws.
				await this.dbh.덷().덷(driverToSave.Identity);
				if (flag)
				{
					await this.dbf.덷(driverToSave.Identity);
				}
			}
		}

		public async Task SaveEvaluationStateAsync(mmConnection db, string identity, DriverEvaluationState state)
		{
			DriverEvaluation driverEvaluation = await this.dbc.DriverLoadEvaluationMetadata(db, identity);
			if (driverEvaluation == null)
			{
				// When no evaluation is stored, a new one is created and only its State is set.
				driverEvaluation = new DriverEvaluation();
			}
			driverEvaluation.State = state;
			await this.dbc.DriverSaveEvaluationMetadata(db, identity, driverEvaluation);
		}
	}
}
