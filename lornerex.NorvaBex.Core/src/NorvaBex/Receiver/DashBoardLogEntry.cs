/*
 * Holds a named, timestamped log entry with two optional mmLock references, ordered by time and
 * printed as the name and formatted time.
 */
namespace NorvaBex.Receiver;

// ─────────────────────────────────────────────────────────────────────────────
internal class DashBoardLogEntry : IComparable<DashBoardLogEntry>
{
    public DateTime Time { get; set; } = DateTime.UtcNow;
    public string? Name { get; set; }
    public lornerex.MishmashDB.mmLock? FirstLock { get; set; }
    public lornerex.MishmashDB.mmLock? SecondLock { get; set; }

    public int CompareTo(DashBoardLogEntry? other)
    {
        // A null other sorts before this entry.
        if (other == null) return 1; return Time.CompareTo(other.Time);
    }

    public override string ToString() => $"{Name}{StringTable.Default.Separator()}{Time.ToString(StringTable.Default.DateFormat())}";
}
