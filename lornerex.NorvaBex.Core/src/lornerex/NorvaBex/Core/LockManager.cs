/*
 * Keeps a queue of ids that are waiting for work, with each id added once and stamped with a UTC
 * time. A one-slot semaphore makes every method run alone. Callers add ids, then ask for the next
 * driver or vehicle id whose database data-processing and evaluation locks can both be opened.
 * That entry leaves the queue holding both locks, and ids that cannot be locked stay queued.
 */
namespace lornerex.NorvaBex.Core;

internal class LockManager
{
	/// <summary>
	/// The initial and maximum count of 1 make this a mutex, so each method releases it in finally.
	/// </summary>
	private readonly SemaphoreSlim semaphore = new(1, 1);

	private List<LockEntry> entries = [];

	internal async Task AddAsync(string id)
	{
		await semaphore.WaitAsync();
		try
		{
			foreach (LockEntry item in entries)
			{
				if (item.GetId() == id)
				{
					// A duplicate id is ignored and keeps its first timestamp.
					return;
				}
			}
			LockEntry item2 = new LockEntry();
			item2.SetId(id);
			item2.SetTimestamp(DateTime.UtcNow);
			entries.Add(item2);
			// The list is re-sorted using LockEntry's own ordering, which decides which id is
			// tried first.
			entries.Sort();
		}
		finally
		{
			semaphore.Release();
		}
	}

	internal async Task<int> GetCountAsync()
	{
		await semaphore.WaitAsync();
		try
		{
			return entries.Count;
		}
		finally
		{
			semaphore.Release();
		}
	}

	internal async Task<bool> ContainsAsync(string id)
	{
		await semaphore.WaitAsync();
		try
		{
			foreach (LockEntry item in entries)
			{
				if (item.GetId() == id)
				{
					return true;
				}
			}
			return false;
		}
		finally
		{
			semaphore.Release();
		}
	}

	internal async Task<LockEntry> TryLockNextDriverAsync(lornerex.NorvaBex.API.API_DATABASE database)
	{
		await semaphore.WaitAsync();
		try
		{
			foreach (LockEntry entry in entries)
			{
				try
				{
					entry.SetDataProcessingLock(await database.DriverOpenDataProcessingLockAsync(entry.GetId()));
					entry.SetEvaluationLock(await database.DriverOpenEvaluationLockAsync(entry.GetId()));
					// Removing the entry inside the foreach is allowed because the method returns
					// at once.
					entries.Remove(entry);
					return entry;
				}
				catch
				{
				}
				// This runs when either lock failed. It disposes a data-processing lock that
				// opened before the evaluation lock failed, so the queued entry holds no lock.
				if (entry.GetDataProcessingLock() != null)
				{
					await entry.GetDataProcessingLock().DisposeAsync();
					entry.SetDataProcessingLock(null);
				}
			}
			// Null also covers an empty queue.
			return null;
		}
		finally
		{
			semaphore.Release();
		}
	}

	internal async Task<LockEntry> TryLockNextVehicleAsync(lornerex.NorvaBex.API.API_DATABASE database)
	{
		await semaphore.WaitAsync();
		try
		{
			foreach (LockEntry entry in entries)
			{
				try
				{
					entry.SetDataProcessingLock(await database.VehicleOpenDataProcessingLockAsync(entry.GetId()));
					entry.SetEvaluationLock(await database.VehicleOpenEvaluationLockAsync(entry.GetId()));
					entries.Remove(entry);
					return entry;
				}
				catch
				{
				}
				if (entry.GetDataProcessingLock() != null)
				{
					await entry.GetDataProcessingLock().DisposeAsync();
					entry.SetDataProcessingLock(null);
				}
			}
			return null;
		}
		finally
		{
			semaphore.Release();
		}
	}
}
