/*
 * Keeps an in-memory map of dashboard driver summaries keyed by identity, plus the time of the
 * last change, all guarded by one semaphore. Callers queue identities with MarkDirtyAsync or flag
 * a full reload with RequestReloadAsync, and neither does any database work. RefreshAsync applies
 * a pending reload, drains the queued identities under the lock, then rebuilds each one
 * concurrently outside it. Readers poll GetDriversIfChangedAsync with the last time they saw and
 * get null when nothing has changed since.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace 돛;

internal class DashboardDriverCache
{
	// The names the core and the dashboard call.
	public bool 덷() => IsUpdating;

	public Task 덷(string identity) => MarkDirtyAsync(identity);

	public Task Publish(string identity) => MarkDirtyAsync(identity);

	// The dashboard monitor's names (NorvaBex.Receiver).
	public Task<int> CountAsync() => GetCountAsync();
	public Task<List<DashBoardDriver>?> GetSinceAsync(DateTime since) => GetDriversIfChangedAsync(since);
	public Task ReloadAsync() => RequestReloadAsync();
	public Task UpdateAsync(돝 context) => RefreshAsync(context);

	/// <summary>
	/// Counts refreshes in flight, changed with Interlocked because per-driver refreshes run
	/// concurrently outside cacheLock; IsUpdating stays true until the last one ends.
	/// </summary>
	private int updatingCount;

	private bool reloadRequested;

	private readonly SemaphoreSlim cacheLock = new SemaphoreSlim(1, 1);

	private readonly Dictionary<string, DashBoardDriver> drivers = new Dictionary<string, DashBoardDriver>();

	private readonly HashSet<string> pendingIdentities = new HashSet<string>();

	/// <summary>
	/// Starts at MinValue so that any earlier since value sees the first change.
	/// </summary>
	private DateTime lastChange = DateTime.MinValue;

	public bool IsUpdating => updatingCount > 0;

	public async Task<int> GetCountAsync()
	{
		await cacheLock.WaitAsync();
		try
		{
			return drivers.Count;
		}
		finally
		{
			cacheLock.Release();
		}
	}

	public async Task<List<DashBoardDriver>?> GetDriversIfChangedAsync(DateTime since)
	{
		await cacheLock.WaitAsync();
		try
		{
			// Strict test: a caller passing the exact lastChange it last received gets null, so
			// equal timestamps count as unchanged.
			if (lastChange <= since)
			{
				return null;
			}
			// Builds a new list so the caller can iterate it after the lock is released.
			return Enumerable.ToList(drivers.Values);
		}
		finally
		{
			cacheLock.Release();
		}
	}

	public async Task MarkDirtyAsync(string identity)
	{
		await cacheLock.WaitAsync();
		try
		{
			// The set collapses repeated marks for one identity into a single refresh.
			pendingIdentities.Add(identity);
		}
		finally
		{
			cacheLock.Release();
		}
	}

	public async Task RequestReloadAsync()
	{
		await cacheLock.WaitAsync();
		try
		{
			reloadRequested = true;
		}
		finally
		{
			cacheLock.Release();
		}
	}

	private async Task<DashBoardDriver?> LoadDriverAsync(돝 context, mmConnection connection, string identity)
	{
		Driver g = await context.덷(identity, false, false, false, false);
		// A null driver is treated by the caller as a removal from the cache.
		if (g == null)
		{
			return null;
		}
		DashBoardDriver dashBoardDriver = new DashBoardDriver();
		dashBoardDriver.Identity = g.Identity;
		dashBoardDriver.FullName = g.PersonalInformation.FullName.ToString();
		dashBoardDriver.Email = g.PersonalInformation.Email;
		dashBoardDriver.Phone = g.PersonalInformation.Phone;
		dashBoardDriver.IsConfigured = g.CompanyInformation.IsConfigured;
		dashBoardDriver.EmploymentEndDate = g.CompanyInformation.EmploymentEndDate;
		dashBoardDriver.PersonalDocuments = g.PersonalDocuments;
		dashBoardDriver.Archived = g.Archived;
		DashBoardDriver dashBoardDriver2 = dashBoardDriver;
		dashBoardDriver2.EvaluationOverview = await context.dbc.DriverLoadEvaluationOverview(connection, identity);
		CoreClock.덷(dashBoardDriver2.EvaluationOverview, g.CompanyInformation.EmploymentEndDate);
		DriverEvaluation driverEvaluation = await context.dbc.DriverLoadEvaluationMetadata(connection, identity);
		// Without evaluation metadata, State and LastEvaluationTime keep their defaults.
		if (driverEvaluation != null)
		{
			dashBoardDriver2.State = driverEvaluation.State;
			dashBoardDriver2.LastEvaluationTime = driverEvaluation.Time;
		}
		return dashBoardDriver2;
	}

	private async Task RefreshDriverAsync(돝 context, string identity)
	{
		Interlocked.Increment(ref updatingCount);
		try
		{
			try
			{
				using (mmConnection connection = await context.dbc.OpenConnectionAsync())
				{
					DashBoardDriver? driver = await LoadDriverAsync(context, connection, identity);
					if (driver == null)
					{
						await cacheLock.WaitAsync();
						try
						{
							// lastChange moves only if the identity was actually cached, so
							// pollers are not woken for nothing.
							if (drivers.Remove(identity))
							{
								lastChange = DateTime.UtcNow;
							}
							return;
						}
						finally
						{
							cacheLock.Release();
						}
					}
					await cacheLock.WaitAsync();
					try
					{
						driver.LastUpdate = DateTime.UtcNow;
						drivers[identity] = driver;
						lastChange = DateTime.UtcNow;
					}
					finally
					{
						cacheLock.Release();
					}
				}
			}
			catch (Exception ex)
			{
				// The error is logged and swallowed, so one failing identity does not fault the
				// Task.WhenAll in RefreshAsync and the other refreshes still land.
				context.day?.WriteError(d.hb.돢돇() + identity + d.hb.돢돖() + ex.Message, d.hb.돏(), ConsoleColor.Red);
			}
		}
		finally
		{
			// Runs on error and on the early return alike, so the count always drops back.
			Interlocked.Decrement(ref updatingCount);
		}
	}

	public async Task RefreshAsync(돝 context)
	{
		List<string> list2;
		await cacheLock.WaitAsync();
		try
		{
			// The full load runs while cacheLock is held, so marks and reads wait for it.
			// Identities gone from the database are removed here; every remaining one is queued
			// and rebuilt by the per-identity pass below.
			if (reloadRequested)
			{
				reloadRequested = false;
				using (mmConnection connection = await context.dbc.OpenConnectionAsync())
				{
					List<Driver> driverS = await context.dbc.DriversLoad(connection);
					HashSet<string> set = new HashSet<string>(driverS.Select((Driver x) => x.Identity));
					List<string> list = drivers.Keys.Where((string x) => !set.Contains(x)).ToList();
					foreach (string item in list)
					{
						drivers.Remove(item);
					}
					foreach (Driver driver in driverS)
					{
						pendingIdentities.Add(driver.Identity);
					}
					// With 3 cached drivers and a load returning 2, one is removed and lastChange
					// moves; only an empty load that removes nothing leaves it alone.
					if (list.Count > 0 || driverS.Count > 0)
					{
						lastChange = DateTime.UtcNow;
					}
				}
			}
			if (pendingIdentities.Count == 0)
			{
				return;
			}
			// Snapshot and clear under the lock, so marks arriving during the refresh wait for the
			// next call instead of being lost.
			list2 = pendingIdentities.ToList();
			pendingIdentities.Clear();
		}
		finally
		{
			cacheLock.Release();
		}
		// Each refresh takes cacheLock only briefly to write its own result.
		await Task.WhenAll(list2.Select((string identity) => RefreshDriverAsync(context, identity)));
	}
}
