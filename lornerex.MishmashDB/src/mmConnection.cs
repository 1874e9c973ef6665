namespace lornerex.MishmashDB;

/// <summary>
/// A connection to one database of mmDB (mmDB.OpenConnectionAsync). Dispose it when done;
/// an open transaction is rolled back then.
/// </summary>
public abstract class mmConnection : IDisposable, IAsyncDisposable
{
	public abstract string DatabaseID { get; }
	public abstract bool HasActiveTransaction { get; }

	/// <summary>
	/// The database this connection belongs to.
	/// </summary>
	public mmDB DB { get; internal set; }

	/// <summary>
	/// Who works on this connection (lock owner).
	/// </summary>
	public string User { get; internal set; } = "";

	public abstract Task OpenAsync();
	public abstract Task BeginTransactionAsync();
	public abstract Task CommitAsync();
	public abstract Task RollbackAsync();

	/// <summary>
	/// Throws unless the connection belongs to an open database.
	/// </summary>
	public void Fn00_Assert_Open()
	{
		if (DB == null || disposed)
			throw new InvalidOperationException($"mmConnection: connection '{DatabaseID}' is not open");
	}

	/// <summary>
	/// Takes the lock folder\name\identity; it lives until the returned lock is disposed.
	/// </summary>
	public async Task<mmLock> LockCreateAsync(string folder, string name, string identity, mmLockLifetime lifetime)
	{
		Fn00_Assert_Open();
		return await DB.LockAcquireAsync(mmDB.Combine(folder, name), identity, null, User);
	}

	#region Tables (the older table API: a table is a folder of objects saved under their [DBTableKey], else their [DBIdentity])

	/// <summary>
	/// The first object of the table that match accepts; null when there is none. The template is
	/// not read: the type comes from T.
	/// </summary>
	public async Task<T?> SelectAsync<T>(string table, T? template, Func<T, bool> match) where T : class
		=> (await SelectListAsync(table, template, match)).FirstOrDefault();

	/// <summary>
	/// The objects of the table that match accepts.
	/// </summary>
	public async Task<List<T>> SelectListAsync<T>(string table, T? template, Func<T, bool> match) where T : class
	{
		Fn00_Assert_Open();
		return (await DB.LoadAsync<T>(this, new mmQuery().From(table), null)).Where(match).ToList();
	}

	/// <summary>
	/// Adds the object to the table; a row with the same key there stays as it is (the older core
	/// inserts a vehicle's row each time it handles the vehicle).
	/// </summary>
	public Task InsertAsync(string table, object obj) => DB.SaveRowAsync(this, table, obj, mmSaveBehavior.Ignore);

	/// <summary>
	/// Writes the object over the row with the same key in the table (adds it when missing).
	/// </summary>
	public Task ReplaceAsync(string table, object obj) => DB.SaveRowAsync(this, table, obj, mmSaveBehavior.Upsert);

	#endregion

	private bool disposed;

	protected void ThrowIfDisposed()
	{
		if (disposed) throw new ObjectDisposedException(GetType().Name);
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public async ValueTask DisposeAsync()
	{
		await DisposeAsyncCore();
		Dispose(false);
		Released();
		GC.SuppressFinalize(this);
	}

	protected virtual ValueTask DisposeAsyncCore() => ValueTask.CompletedTask;

	protected virtual void Dispose(bool disposing)
	{
		if (disposing) Released();
	}

	private void Released()
	{
		if (disposed) return;
		disposed = true;
		DB?.Forget(this);
	}
}
