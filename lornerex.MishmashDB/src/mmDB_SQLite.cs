/*
 * Stores the mmDB node tree and named locks in one SQLite file. CreateAsync builds the instance,
 * opens a first connection and runs the schema script, which inserts the root folder only if it is
 * absent. Later operations receive an mmConnection and build commands on it. Nodes are read
 * through one column list whose order Read depends on, with blob data fetched only when asked for.
 * Locks are lease rows: taking one inserts a row or takes over an expired one in a single
 * statement. Renew and release act only on rows carrying the caller's lock id. All times are
 * stored as round-trip UTC text.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace lornerex.MishmashDB;

/// <summary>
/// mmDB over one SQLite file. The schema is created on first open: mm_node holds the tree
/// (folders, objects with their values as JSON, blobs), mm_lock the locks.
/// </summary>
public class mmDB_SQLite : mmDB
{
	/// <summary>
	/// Safe to run on every open: tables use IF NOT EXISTS and the root row uses INSERT OR IGNORE
	/// with a fixed id, so existing data is left alone. UNIQUE(parent_id, name) stops two children
	/// of one folder from sharing a name.
	/// </summary>
	private const string Schema = @"
CREATE TABLE IF NOT EXISTS mm_node (
	id INTEGER PRIMARY KEY AUTOINCREMENT,
	parent_id INTEGER NULL REFERENCES mm_node(id) ON DELETE CASCADE,
	node_type INTEGER NOT NULL,
	name TEXT NOT NULL,
	json_data TEXT NULL,
	blob_data BLOB NULL,
	created_utc TEXT NOT NULL,
	modified_utc TEXT NOT NULL,
	UNIQUE (parent_id, name)
);
CREATE TABLE IF NOT EXISTS mm_lock (
	name TEXT PRIMARY KEY,
	lock_id TEXT NOT NULL,
	locked_by TEXT NOT NULL,
	process_id TEXT NOT NULL,
	machine_name TEXT NOT NULL,
	locked_at TEXT NOT NULL,
	expires_at TEXT NOT NULL
);
INSERT OR IGNORE INTO mm_node (id, parent_id, node_type, name, created_utc, modified_utc) VALUES (@root, NULL, @folder, '', @now, @now);";

	/// <summary>
	/// Order matters: Read takes columns 0 to 6 by position, and callers append the blob column, or
	/// NULL, as column 7.
	/// </summary>
	private const string NodeColumns = "id, parent_id, node_type, name, json_data, created_utc, modified_utc";

	private readonly string connectionString;

	private mmDB_SQLite(string path, string name)
	{
		Name = name;
		// Url is the folder that holds the file, not the file path.
		Url = Path.GetDirectoryName(Path.GetFullPath(path)) ?? "";
		// Pooling is off, so each connection opens the file itself.
		connectionString = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
	}

	/// <summary>
	/// Opens the database file at path (its folder and the file are made if missing, and the schema
	/// on first open); the first connection stays open with the database.
	/// </summary>
	public static async Task<mmDB> CreateAsync(string path, string name)
	{
		var folder = Path.GetDirectoryName(Path.GetFullPath(path));
		if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);

		var db = new mmDB_SQLite(path, name);
		var con = (mmConnection_SQLite)await db.OpenConnectionAsync();
		using (var cmd = con.CreateCommand(Schema))
		{
			// The root id and the folder type fill the INSERT OR IGNORE at the end of the schema
			// script.
			cmd.Parameters.AddWithValue("@root", RootID);
			cmd.Parameters.AddWithValue("@folder", (int)mmNodeType.FOLDER);
			cmd.Parameters.AddWithValue("@now", Now());
			await cmd.ExecuteNonQueryAsync();
		}
		return db;
	}

	protected override mmConnection CreateConnection(string databaseID) => new mmConnection_SQLite(databaseID, connectionString);

	/// <summary>
	/// Round-trip UTC strings in one fixed format sort in time order, which the lock expiry
	/// comparison relies on. Time parses them back with RoundtripKind so they stay UTC.
	/// </summary>
	private static string Now() => DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture);

	private static SqliteCommand Command(mmConnection con, string sql) => ((mmConnection_SQLite)con).CreateCommand(sql);

	private static DateTime Time(SqliteDataReader r, int i) =>
		DateTime.Parse(r.GetString(i), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

	private static mmNode Read(SqliteDataReader r, bool withBlob)
	{
		// A null json_data, or JSON that is not an object, becomes an empty JsonObject, so callers
		// always get an object.
		var node = new mmNode
		{
			ID = r.GetInt64(0),
			PARENT_ID = r.IsDBNull(1) ? null : r.GetInt64(1),
			NODE_TYPE = (mmNodeType)r.GetInt16(2),
			LOCAL_IDENTITY = r.GetString(3),
			JSON_DATA = r.IsDBNull(4) ? new JsonObject() : JsonNode.Parse(r.GetString(4)) as JsonObject ?? new JsonObject(),
			CREATED_UTC = Time(r, 5),
			MODIFIED_UTC = Time(r, 6),
		};
		// Column 7 is NULL unless the query selected blob_data; without withBlob, BLOB_DATA is
		// left unset.
		if (withBlob && !r.IsDBNull(7)) node.BLOB_DATA = (byte[])r.GetValue(7);
		return node;
	}

	internal override async Task<mmNode?> NodeFindAsync(mmConnection con, long parentId, string name, bool withBlob)
	{
		// Names are matched exactly; returns null when the folder has no child of that name.
		using var cmd = Command(con, $"SELECT {NodeColumns}, {(withBlob ? "blob_data" : "NULL")} FROM mm_node WHERE parent_id = @parent AND name = @name");
		cmd.Parameters.AddWithValue("@parent", parentId);
		cmd.Parameters.AddWithValue("@name", name);
		using var r = await cmd.ExecuteReaderAsync();
		return await r.ReadAsync() ? Read(r, withBlob) : null;
	}

	internal override async Task<List<mmNode>> NodeChildrenAsync(mmConnection con, long parentId, bool withBlobs)
	{
		// Ordered by id, which AUTOINCREMENT only increases, so children come back in insertion
		// order.
		using var cmd = Command(con, $"SELECT {NodeColumns}, {(withBlobs ? "blob_data" : "NULL")} FROM mm_node WHERE parent_id = @parent ORDER BY id");
		cmd.Parameters.AddWithValue("@parent", parentId);
		using var r = await cmd.ExecuteReaderAsync();
		var list = new List<mmNode>();
		while (await r.ReadAsync()) list.Add(Read(r, withBlobs));
		return list;
	}

	internal override async Task<long> NodeInsertAsync(mmConnection con, long parentId, mmNodeType type, string name, JsonObject? data, byte[]? blob)
	{
		// last_insert_rowid runs in the same command on the same connection, so it returns this
		// row's id.
		using var cmd = Command(con, "INSERT INTO mm_node (parent_id, node_type, name, json_data, blob_data, created_utc, modified_utc) VALUES (@parent, @type, @name, @json, @blob, @now, @now); SELECT last_insert_rowid();");
		cmd.Parameters.AddWithValue("@parent", parentId);
		cmd.Parameters.AddWithValue("@type", (int)type);
		cmd.Parameters.AddWithValue("@name", name);
		cmd.Parameters.AddWithValue("@json", (object?)data?.ToJsonString() ?? DBNull.Value);
		// The blob parameter is declared as Blob, and a null array binds as NULL.
		cmd.Parameters.Add("@blob", SqliteType.Blob).Value = (object?)blob ?? DBNull.Value;
		cmd.Parameters.AddWithValue("@now", Now());
		return (long)(await cmd.ExecuteScalarAsync())!;
	}

	internal override async Task NodeUpdateAsync(mmConnection con, long id, JsonObject? data, byte[]? blob, bool touch)
	{
		// Both json_data and blob_data are overwritten, so passing null clears them; modified_utc
		// changes only when touch is true.
		using var cmd = Command(con, "UPDATE mm_node SET json_data = @json, blob_data = @blob, modified_utc = CASE WHEN @touch THEN @now ELSE modified_utc END WHERE id = @id");
		cmd.Parameters.AddWithValue("@id", id);
		cmd.Parameters.AddWithValue("@json", (object?)data?.ToJsonString() ?? DBNull.Value);
		cmd.Parameters.Add("@blob", SqliteType.Blob).Value = (object?)blob ?? DBNull.Value;
		cmd.Parameters.AddWithValue("@touch", touch);
		cmd.Parameters.AddWithValue("@now", Now());
		await cmd.ExecuteNonQueryAsync();
	}

	internal override async Task NodeDeleteAsync(mmConnection con, long id)
	{
		using var cmd = Command(con, "DELETE FROM mm_node WHERE id = @id");
		cmd.Parameters.AddWithValue("@id", id);
		await cmd.ExecuteNonQueryAsync();
	}

	internal override async Task<bool> TryLockCoreAsync(mmConnection con, string lockName, string lockId, string lockedBy, TimeSpan lease)
	{
		// a free name, or one whose lease ran out, is taken over in one statement
		using var cmd = Command(con, @"INSERT INTO mm_lock (name, lock_id, locked_by, process_id, machine_name, locked_at, expires_at)
VALUES (@name, @id, @by, @pid, @machine, @now, @expires)
ON CONFLICT(name) DO UPDATE SET lock_id = excluded.lock_id, locked_by = excluded.locked_by, process_id = excluded.process_id,
	machine_name = excluded.machine_name, locked_at = excluded.locked_at, expires_at = excluded.expires_at
WHERE mm_lock.expires_at < @now");
		// One timestamp serves both locked_at and expires_at, so the lease runs exactly its length
		// from the moment of taking it.
		var now = DateTime.UtcNow;
		cmd.Parameters.AddWithValue("@name", lockName);
		cmd.Parameters.AddWithValue("@id", lockId);
		cmd.Parameters.AddWithValue("@by", lockedBy ?? "");
		cmd.Parameters.AddWithValue("@pid", Environment.ProcessId.ToString(CultureInfo.InvariantCulture));
		cmd.Parameters.AddWithValue("@machine", Environment.MachineName);
		cmd.Parameters.AddWithValue("@now", now.ToString("O", CultureInfo.InvariantCulture));
		cmd.Parameters.AddWithValue("@expires", (now + lease).ToString("O", CultureInfo.InvariantCulture));
		// SQLite codes 5 and 6 (busy and locked) are reported as not acquired instead of being
		// thrown.
		try
		{
			// The upsert changes one row when the name was free or its lease had expired, and none
			// when a live lease holds it, because the WHERE on expires_at blocks the update.
			return await cmd.ExecuteNonQueryAsync() == 1;
		}
		catch (SqliteException e) when (e.SqliteErrorCode == 5 || e.SqliteErrorCode == 6)
		{
			return false;   // busy: another writer; try again
		}
	}

	internal override async Task<bool> RenewLockCoreAsync(mmConnection con, string lockName, string lockId, TimeSpan lease)
	{
		// Extends only a lease that still carries this lock id. After a takeover the id differs,
		// no row changes and false is returned.
		using var cmd = Command(con, "UPDATE mm_lock SET expires_at = @expires WHERE name = @name AND lock_id = @id");
		cmd.Parameters.AddWithValue("@name", lockName);
		cmd.Parameters.AddWithValue("@id", lockId);
		cmd.Parameters.AddWithValue("@expires", (DateTime.UtcNow + lease).ToString("O", CultureInfo.InvariantCulture));
		return await cmd.ExecuteNonQueryAsync() == 1;
	}

	internal override async Task ReleaseLockCoreAsync(mmConnection con, string lockName, string lockId)
	{
		// Deletes only when the lock id matches, so a holder whose lease was taken over cannot
		// remove the new owner's lock; nothing is reported either way.
		using var cmd = Command(con, "DELETE FROM mm_lock WHERE name = @name AND lock_id = @id");
		cmd.Parameters.AddWithValue("@name", lockName);
		cmd.Parameters.AddWithValue("@id", lockId);
		await cmd.ExecuteNonQueryAsync();
	}
}
