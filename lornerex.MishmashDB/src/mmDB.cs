using System.Text.Json.Nodes;

namespace lornerex.MishmashDB;

/// <summary>
/// The object store: a tree of folders, objects (with their [DB] values) and blobs.
/// Objects are saved into a folder path ("A\B" or "A/B") under their [DBIdentity]; their [DBObject],
/// [DBFolder] and [DBData] members become child nodes named after the member.
/// A backend (mmDB_SQLite) supplies the connections and the node and lock rows.
/// </summary>
public abstract class mmDB
{
	/// <summary>
	/// Row id of the root folder, created with the schema.
	/// </summary>
	internal const long RootID = 1;

	/// <summary>
	/// Database name; connections opened without one report it as their DatabaseID.
	/// </summary>
	public string Name { get; protected set; } = "";

	/// <summary>
	/// The folder the database lives in; files that belong to it are kept below.
	/// </summary>
	public string Url { get; protected set; } = "";

	private readonly List<mmConnection> connections = new();

	#region Connections

	public Task<mmConnection> OpenConnectionAsync() => OpenConnectionAsync(Name, Environment.UserName);

	public async Task<mmConnection> OpenConnectionAsync(string databaseID, string user)
	{
		var con = CreateConnection(string.IsNullOrEmpty(databaseID) ? Name : databaseID);
		con.DB = this;
		con.User = user ?? "";
		await con.OpenAsync();
		lock (connections) connections.Add(con);
		return con;
	}

	/// <summary>
	/// The connections open now, oldest first (the first is the one the database was opened with).
	/// </summary>
	public IEnumerable<mmConnection> EnumerateConnections()
	{
		lock (connections) return connections.ToList();
	}

	/// <summary>
	/// The connection the database was opened with (the older core's db0).
	/// </summary>
	public mmConnection db0 => EnumerateConnections().First();

	internal void Forget(mmConnection con)
	{
		lock (connections) connections.Remove(con);
	}

	protected abstract mmConnection CreateConnection(string databaseID);

	#endregion

	#region Node rows (backend)

	internal abstract Task<mmNode?> NodeFindAsync(mmConnection con, long parentId, string name, bool withBlob);
	internal abstract Task<List<mmNode>> NodeChildrenAsync(mmConnection con, long parentId, bool withBlobs);
	internal abstract Task<long> NodeInsertAsync(mmConnection con, long parentId, mmNodeType type, string name, JsonObject? data, byte[]? blob);
	internal abstract Task NodeUpdateAsync(mmConnection con, long id, JsonObject? data, byte[]? blob, bool touch);
	internal abstract Task NodeDeleteAsync(mmConnection con, long id);

	internal abstract Task<bool> TryLockCoreAsync(mmConnection con, string lockName, string lockId, string lockedBy, TimeSpan lease);
	internal abstract Task<bool> RenewLockCoreAsync(mmConnection con, string lockName, string lockId, TimeSpan lease);
	internal abstract Task ReleaseLockCoreAsync(mmConnection con, string lockName, string lockId);

	#endregion

	#region Paths

	internal static string[] Split(string? path) =>
		(path ?? "").Split('/', '\\').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();

	internal static string Combine(params string[] parts) => string.Join("\\", parts.SelectMany(Split));

	/// <summary>
	/// The node at the path, or null; with create, missing steps are made as folders.
	/// </summary>
	private async Task<mmNode?> ResolveAsync(mmConnection con, string? path, bool create)
	{
		var node = new mmNode { ID = RootID, NODE_TYPE = mmNodeType.FOLDER };
		foreach (var step in Split(path))
		{
			var next = await NodeFindAsync(con, node.ID, step, false);
			if (next == null)
			{
				if (!create) return null;
				var id = await NodeInsertAsync(con, node.ID, mmNodeType.FOLDER, step, null, null);
				next = new mmNode { ID = id, PARENT_ID = node.ID, NODE_TYPE = mmNodeType.FOLDER, LOCAL_IDENTITY = step };
			}
			node = next;
		}
		return node;
	}

	#endregion

	#region Save

	/// <summary>
	/// Makes the folder path. Without createPath its parent must exist; without ignoreExisting an
	/// existing folder is an error.
	/// </summary>
	public async Task SaveAsync(mmConnection con, string folderPath, bool createPath, bool ignoreExisting)
	{
		con.Fn00_Assert_Open();
		var steps = Split(folderPath);
		if (steps.Length == 0) return;
		var parentPath = string.Join("\\", steps.Take(steps.Length - 1));
		var parent = await ResolveAsync(con, parentPath, createPath)
			?? throw new InvalidOperationException($"mmDB.SaveAsync: folder '{parentPath}' does not exist");
		var existing = await NodeFindAsync(con, parent.ID, steps[^1], false);
		if (existing != null)
		{
			if (!ignoreExisting)
				throw new InvalidOperationException($"mmDB.SaveAsync: '{folderPath}' exists already");
			return;
		}
		await NodeInsertAsync(con, parent.ID, mmNodeType.FOLDER, steps[^1], null, null);
	}

	/// <summary>
	/// Saves the object into the folder under its [DBIdentity]. A folder path that ends in that
	/// identity names the object itself (its place, as LoadAsync(path) reads it): the object is
	/// saved there, not one level below.
	/// </summary>
	public async Task SaveAsync(mmConnection con, string folder, object obj, mmSaveOptions? options = null)
	{
		con.Fn00_Assert_Open();
		if (obj == null) throw new ArgumentNullException(nameof(obj));
		options ??= mmSaveOptions.Upsert;
		var info = mmObjectInfo.FromObject(obj);
		var identity = info.GetIdentity(obj);
		if (string.IsNullOrEmpty(identity))
		{
			if (!options.AutoGenerateIdentity || info.Identity == null)
				throw new InvalidOperationException($"mmDB.SaveAsync: object of type '{obj.GetType().Name}' has no [DBIdentity] value");
			identity = Guid.NewGuid().ToString("N");
			mmObjectInfo.Set(info.Identity, obj, identity);
		}
		var steps = Split(folder);
		if (steps.Length > 0 && steps[^1] == identity) folder = string.Join("\\", steps.Take(steps.Length - 1));
		var parent = await ResolveAsync(con, folder, options.EnableCreatePath)
			?? throw new InvalidOperationException($"mmDB.SaveAsync: folder '{folder}' does not exist");
		var behavior = options.InsertOnly ? mmSaveBehavior.InsertOnly : mmSaveBehavior.Upsert;
		// The object and all below it are saved as one change, so no other connection reads the
		// object without its items (outside a transaction of the caller's, one of its own).
		bool own = !con.HasActiveTransaction;
		if (own) await con.BeginTransactionAsync();
		try
		{
			await SaveObjectAsync(con, parent.ID, identity, obj, behavior, options);
			if (own) await con.CommitAsync();
		}
		catch
		{
			if (own) await con.RollbackAsync();
			throw;
		}
	}

	/// <summary>
	/// Saves the object as a row of the table (a folder, made when missing) under its
	/// [DBTableKey], else its [DBIdentity].
	/// </summary>
	internal async Task SaveRowAsync(mmConnection con, string table, object obj, mmSaveBehavior behavior)
	{
		con.Fn00_Assert_Open();
		if (obj == null) throw new ArgumentNullException(nameof(obj));
		var key = obj.GetType().GetMembers().FirstOrDefault(m => m.IsDefined(typeof(DBTableKeyAttribute), true));
		var name = key != null ? Convert.ToString(mmObjectInfo.Get(key, obj)) : mmObjectInfo.FromObject(obj).GetIdentity(obj);
		if (string.IsNullOrEmpty(name))
			throw new InvalidOperationException($"mmDB.SaveRowAsync: object of type '{obj.GetType().Name}' has no key in table '{table}'");
		var parent = await ResolveAsync(con, table, true);
		await SaveObjectAsync(con, parent!.ID, name, obj, behavior, mmSaveOptions.Upsert);
	}

	private async Task SaveObjectAsync(mmConnection con, long parentId, string name, object obj, mmSaveBehavior behavior, mmSaveOptions options)
	{
		var info = mmObjectInfo.FromObject(obj);
		var node = await NodeFindAsync(con, parentId, name, false);
		long id;
		if (node == null)
			id = await NodeInsertAsync(con, parentId, mmNodeType.OBJECT, name, info.ValuesToJson(obj), null);
		else
		{
			if (behavior == mmSaveBehavior.InsertOnly)
				throw new InvalidOperationException($"mmDB.SaveAsync: '{name}' exists already");
			id = node.ID;
			if (behavior == mmSaveBehavior.Ignore) return;
			await NodeUpdateAsync(con, id, info.ValuesToJson(obj), null, !options.SkipTimestamps);
		}
		SetContext(con, obj, info, id);

		foreach (var m in info.Objects)
		{
			var b = options.GetObjectBehavior(m.Name);
			if (b == mmSaveBehavior.Skip) continue;
			var value = mmObjectInfo.Get(m, obj);
			if (value != null)
				await SaveObjectAsync(con, id, m.Name, value, b, options);
			else if (b == mmSaveBehavior.Synchronize)
				await DeleteChildAsync(con, id, m.Name);
		}

		foreach (var m in info.Blobs)
		{
			var b = options.GetBlobBehavior(m.Name);
			if (b == mmSaveBehavior.Skip) continue;
			var data = mmObjectInfo.Get(m, obj) as byte[];
			var blob = await NodeFindAsync(con, id, m.Name, false);
			if (data == null)
			{
				if (b == mmSaveBehavior.Synchronize && blob != null) await NodeDeleteAsync(con, blob.ID);
			}
			else if (blob == null)
				await NodeInsertAsync(con, id, mmNodeType.BLOB, m.Name, null, data);
			else if (b == mmSaveBehavior.InsertOnly)
				throw new InvalidOperationException($"mmDB.SaveAsync: blob '{m.Name}' of '{name}' exists already");
			else if (b != mmSaveBehavior.Ignore)
				await NodeUpdateAsync(con, blob.ID, null, data, !options.SkipTimestamps);
		}

		foreach (var m in info.Folders)
		{
			var b = options.GetFolderBehavior(m.Name);
			if (b == mmSaveBehavior.Skip) continue;
			var folder = await NodeFindAsync(con, id, m.Name, false);
			long folderId = folder?.ID ?? await NodeInsertAsync(con, id, mmNodeType.FOLDER, m.Name, null, null);
			var names = new HashSet<string>();
			foreach (var item in mmObjectInfo.Items(mmObjectInfo.Get(m, obj)))
			{
				var itemInfo = mmObjectInfo.FromObject(item);
				var itemName = itemInfo.GetIdentity(item);
				if (string.IsNullOrEmpty(itemName))
				{
					if (!options.AutoGenerateIdentity || itemInfo.Identity == null)
						throw new InvalidOperationException($"mmDB.SaveAsync: an item of '{m.Name}' has no [DBIdentity] value");
					itemName = Guid.NewGuid().ToString("N");
					mmObjectInfo.Set(itemInfo.Identity, item, itemName);
				}
				names.Add(itemName);
				await SaveObjectAsync(con, folderId, itemName, item, b, options);
			}
			if (b == mmSaveBehavior.Synchronize)
			{
				foreach (var child in await NodeChildrenAsync(con, folderId, false))
					if (!names.Contains(child.LOCAL_IDENTITY)) await NodeDeleteAsync(con, child.ID);
			}
		}
	}

	private void SetContext(mmConnection con, object obj, mmObjectInfo info, long id)
	{
		if (info.Context != null)
			mmObjectInfo.Set(info.Context, obj, mmDBContext.Format(con.DatabaseID, id.ToString()));
	}

	#endregion

	#region Load

	/// <summary>
	/// Loads the object named name in folder; null when there is none.
	/// </summary>
	public async Task<T?> LoadAsync<T>(mmConnection con, string folder, string name, mmLoadOptions? options) where T : class
	{
		con.Fn00_Assert_Open();
		var parent = await ResolveAsync(con, folder, false);
		if (parent == null) return null;
		var node = await NodeFindAsync(con, parent.ID, name, false);
		if (node == null || node.NODE_TYPE != mmNodeType.OBJECT) return null;
		var tracker = new mmPathTracker();
		return (T)await LoadObjectAsync(con, node, typeof(T), options ?? mmLoadOptions.MetadataOnly, tracker, null);
	}

	/// <summary>
	/// Loads the object at path (its last step is the object's name); null when there is none.
	/// </summary>
	public Task<T?> LoadAsync<T>(mmConnection con, string path, mmLoadOptions? options) where T : class
	{
		var steps = Split(path);
		if (steps.Length == 0) return Task.FromResult<T?>(null);
		return LoadAsync<T>(con, string.Join("\\", steps.Take(steps.Length - 1)), steps[^1], options);
	}

	/// <summary>
	/// Loads the objects the query's path reaches - the objects a wildcard step matches, or the
	/// objects inside the folder the path ends in - that meet its conditions.
	/// </summary>
	public async Task<List<T>> LoadAsync<T>(mmConnection con, mmQuery query, mmLoadOptions? options) where T : class
	{
		con.Fn00_Assert_Open();
		options ??= mmLoadOptions.MetadataOnly;
		query.ValidateAliases();
		var result = new List<T>();
		var tracker = new mmPathTracker();
		var root = new mmNode { ID = RootID, NODE_TYPE = mmNodeType.FOLDER };
		await MatchAsync(con, root, query, 0, tracker, options, result);
		return result;
	}

	private async Task<bool> MatchAsync<T>(mmConnection con, mmNode node, mmQuery query, int index, mmPathTracker tracker, mmLoadOptions options, List<T> result) where T : class
	{
		var items = query.Path.Items;
		if (index == items.Count)
		{
			if (node.NODE_TYPE == mmNodeType.OBJECT)
				return await TakeAsync(con, node, null, query, tracker, options, result, false);
			foreach (var child in await NodeChildrenAsync(con, node.ID, false))
				if (child.NODE_TYPE == mmNodeType.OBJECT && !await TakeAsync(con, child, null, query, tracker, options, result, true))
					return false;
			return true;
		}

		var item = items[index];
		if (item.IsConstant)
		{
			var child = await NodeFindAsync(con, node.ID, item.Name, false);
			if (child == null) return true;
			tracker.Enter(child);
			try { return await MatchAsync(con, child, query, index + 1, tracker, options, result); }
			finally { tracker.Leave(); }
		}
		foreach (var child in await NodeChildrenAsync(con, node.ID, false))
		{
			if (child.NODE_TYPE == mmNodeType.BLOB) continue;
			tracker.Enter(child, item.Alias);
			try
			{
				if (!await MatchAsync(con, child, query, index + 1, tracker, options, result)) return false;
			}
			finally { tracker.Leave(); }
		}
		return true;
	}

	/// <summary>
	/// Adds the object if it meets the query; false once MaxRows is reached.
	/// </summary>
	private async Task<bool> TakeAsync<T>(mmConnection con, mmNode node, string? alias, mmQuery query, mmPathTracker tracker, mmLoadOptions options, List<T> result, bool enter) where T : class
	{
		if (options.MaxRows > 0 && result.Count >= options.MaxRows) return false;
		if (enter) tracker.Enter(node, alias);
		try
		{
			if (query.Evaluate(tracker))
			{
				tracker.StatsNodesMatched++;
				result.Add((T)await LoadObjectAsync(con, node, typeof(T), options, new mmPathTracker(), null));
			}
			else tracker.StatsNodesSkipped++;
		}
		finally { if (enter) tracker.Leave(); }
		return !(options.MaxRows > 0 && result.Count >= options.MaxRows);
	}

	/// <summary>
	/// Builds an object of the type from its node; its child nodes are loaded as the options allow
	/// at each level below the object (mmLoadOptions.Join paths count from there).
	/// </summary>
	private async Task<object> LoadObjectAsync(mmConnection con, mmNode node, Type type, mmLoadOptions options, mmPathTracker tracker, string? alias)
	{
		var obj = Activator.CreateInstance(type, true) ?? throw new InvalidOperationException($"mmDB.LoadAsync: can't create '{type.Name}'");
		var info = mmObjectInfo.FromType(type);
		info.ValuesFromJson(obj, node.JSON_DATA);
		if (info.Identity != null && mmObjectInfo.MemberType(info.Identity) == typeof(string))
			mmObjectInfo.Set(info.Identity, obj, node.LOCAL_IDENTITY);
		SetContext(con, obj, info, node.ID);

		bool isRoot = tracker.Depth == 0;
		tracker.Enter(node, alias);
		if (isRoot) tracker.SetContentBase();
		try
		{
			if (tracker.RelativeDepth > options.MaxFolderDepth) return obj;
			var mask = options.BuildChildrenMask(tracker);
			if (mask.IsEmpty) return obj;

			foreach (var child in await NodeChildrenAsync(con, node.ID, mask.AnyBlobs))
			{
				if (!mask.Allows(child.NODE_TYPE, child.LOCAL_IDENTITY)) continue;
				switch (child.NODE_TYPE)
				{
					case mmNodeType.BLOB:
						var b = info.Blobs.FirstOrDefault(m => m.Name == child.LOCAL_IDENTITY);
						if (b != null) mmObjectInfo.Set(b, obj, child.BLOB_DATA);
						break;
					case mmNodeType.OBJECT:
						var o = info.Objects.FirstOrDefault(m => m.Name == child.LOCAL_IDENTITY);
						if (o != null) mmObjectInfo.Set(o, obj, await LoadObjectAsync(con, child, mmObjectInfo.MemberType(o), options, tracker, options.GetAliasForChild(tracker, child)));
						break;
					case mmNodeType.FOLDER:
						var f = info.Folders.FirstOrDefault(m => m.Name == child.LOCAL_IDENTITY);
						if (f != null) mmObjectInfo.Set(f, obj, await LoadFolderAsync(con, child, f, options, tracker));
						break;
				}
			}
			return obj;
		}
		finally { tracker.Leave(); }
	}

	private async Task<object> LoadFolderAsync(mmConnection con, mmNode folder, System.Reflection.MemberInfo member, mmLoadOptions options, mmPathTracker tracker)
	{
		var items = new List<object>();
		tracker.Enter(folder, options.GetAliasForChild(tracker, folder));
		try
		{
			var itemType = mmObjectInfo.ItemType(member);
			foreach (var child in await NodeChildrenAsync(con, folder.ID, false))
			{
				if (child.NODE_TYPE != mmNodeType.OBJECT) continue;
				// join conditions on the item's level decide whether it is loaded
				tracker.Enter(child, options.GetAliasForChild(tracker, child));
				bool take;
				try { take = options.Evaluate(tracker); }
				finally { tracker.Leave(); }
				if (take)
					items.Add(await LoadObjectAsync(con, child, itemType, options, tracker, options.GetAliasForChild(tracker, child)));
			}
		}
		finally { tracker.Leave(); }
		return mmObjectInfo.NewList(member, items);
	}

	#endregion

	#region Delete

	/// <summary>
	/// Deletes the node at path with everything below it.
	/// </summary>
	public async Task DeleteAsync(mmConnection con, string path)
	{
		con.Fn00_Assert_Open();
		var node = await ResolveAsync(con, path, false);
		if (node != null && node.ID != RootID) await NodeDeleteAsync(con, node.ID);
	}

	public Task DeleteAsync(mmConnection con, string folder, string identity) => DeleteAsync(con, Combine(folder, identity));

	private async Task DeleteChildAsync(mmConnection con, long parentId, string name)
	{
		var node = await NodeFindAsync(con, parentId, name, false);
		if (node != null) await NodeDeleteAsync(con, node.ID);
	}

	#endregion

	#region Locks

	/// <summary>
	/// Takes the lock folder\key, waiting for it while another holder has it (at most timeout;
	/// null waits until it is free). A lock is leased for 5 minutes and renewed while it is held,
	/// so the lock of a holder that died frees itself.
	/// </summary>
	public Task<mmLock> LockAcquireAsync(string folder, string key, TimeSpan? timeout) => LockAcquireAsync(folder, key, timeout, Environment.UserName);

	internal async Task<mmLock> LockAcquireAsync(string folder, string key, TimeSpan? timeout, string lockedBy)
	{
		var name = Combine(folder, key);
		var lockId = Guid.NewGuid().ToString("N");
		var lease = TimeSpan.FromMinutes(5);
		var con = CreateConnection(Name);
		con.DB = this;
		con.User = lockedBy;
		try
		{
			await con.OpenAsync();
			var until = timeout.HasValue ? DateTime.UtcNow + timeout.Value : DateTime.MaxValue;
			while (!await TryLockCoreAsync(con, name, lockId, lockedBy, lease))
			{
				if (DateTime.UtcNow >= until)
					throw new TimeoutException($"mmDB.LockAcquireAsync: lock '{name}' is held by another owner");
				await Task.Delay(100);
			}
		}
		catch
		{
			await con.DisposeAsync();
			throw;
		}
		var l = new mmLock { LockName = name, LockId = lockId, AcquiredAt = DateTime.UtcNow, ExpiresAt = DateTime.UtcNow + lease };
		l.Initialize(this, con);
		return l;
	}

	public Task<mmLock> OpenLockAsync(string folder, string key) => LockAcquireAsync(folder, key, null);

	#endregion
}
