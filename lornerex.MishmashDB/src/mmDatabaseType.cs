namespace lornerex.MishmashDB;

/// <summary>
/// Explicit values keep each backend's number fixed if members are reordered.
/// </summary>
public enum mmDatabaseType
{
	FileSystem = 0,   // Files
	SQLite = 1,       // SQLite
	PostgreSQL = 2,   // PostgreSQL
	Other = 3         // Other
}
