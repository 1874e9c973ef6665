namespace lornerex.MishmashDB;

/// <summary>
/// Controls save semantics for node, folder, object, type, and regex type saves.
/// </summary>
public enum mmSaveBehavior
{
    /// <summary>
    /// Insert when missing; otherwise leave the existing database row unchanged.
    /// </summary>
    Ignore = 0,

    /// <summary>
    /// Insert when missing; throw when the logical key already exists.
    /// </summary>
    InsertOnly = 1,

    /// <summary>
    /// Insert when missing; update existing database rows with the in-memory value.
    /// </summary>
    Upsert = 2,

    /// <summary>
    /// Reads the current database row and applies the in-memory value to the database object.
    /// This flushes any value at that location and makes the in-memory value the current database value.
    /// </summary>
    Synchronize = 3,

    /// <summary>
    /// Leaves the database as it is: nothing of this kind is written or removed.
    /// </summary>
    Skip = 4
}
