namespace lornerex.MishmashDB;

/// <summary>
/// How long a lock lives. A persistent lock is a row of the lock table: it holds across
/// connections and processes until it is released or its lease runs out.
/// </summary>
public enum mmLockLifetime
{
	Persistent = 0
}
