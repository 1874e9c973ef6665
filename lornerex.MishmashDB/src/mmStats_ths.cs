namespace lornerex.MishmashDB;

/// <summary>
/// Represents a single path matching operation's statistics
/// </summary>
public class mmStatsEntry
{
    /// <summary>
    /// The path string (e.g., "/customers/*/invoice/sum[total]")
    /// </summary>
    public string Path { get; }

    /// <summary>
    /// When this path matching was performed (UTC)
    /// </summary>
    public DateTime Timestamp { get; }

    /// <summary>
    /// Number of nodes visited during matching
    /// </summary>
    public int NodesVisited { get; }

    /// <summary>
    /// Number of nodes skipped during matching
    /// </summary>
    public int NodesSkipped { get; }

    /// <summary>
    /// Number of nodes that matched during matching
    /// </summary>
    public int NodesMatched { get; }

    /// <summary>
    /// Creates a new path statistics entry
    /// </summary>
    public mmStatsEntry(string path, int nodesVisited, int nodesSkipped, int nodesMatched)
    {
        Path = path;
        // The time is taken when the entry is built, not when it is added, so it reflects the
        // creation moment even if Add happens later.
        Timestamp = DateTime.UtcNow;
        NodesVisited = nodesVisited;
        NodesSkipped = nodesSkipped;
        NodesMatched = nodesMatched;
    }

    /// <summary>
    /// Returns a human-readable string representation
    /// </summary>
    public override string ToString()
    {
        // Only the time of day is printed, so entries from different days can show the same stamp.
        return $"[{Timestamp:HH:mm:ss.fff}] {Path} | Visited={NodesVisited}, Skipped={NodesSkipped}, Matched={NodesMatched}";
    }
}

/// <summary>
/// Manages path matching statistics for mmPath.Match() operations
/// Supports enabling/disabling, limiting stored entries, and clearing
/// </summary>
public class mmStats_ths
{
    /// <summary>
    /// One lock guards both the list and the settings, so Add always sees a consistent enabled flag
    /// and limit.
    /// </summary>
    private readonly object _lock = new object();
    private readonly List < mmStatsEntry > _entries = new List<mmStatsEntry>();
    private int _maxEntries = 100;
    /// <summary>
    /// Disabled by default, so matching records nothing until Enabled is set.
    /// </summary>
    private bool _enabled = false;

    /// <summary>
    /// Thread-safe getter/setter for enabled state
    /// </summary>
    public bool Enabled
    {
        get { lock (_lock) { return _enabled; } }
        set { lock (_lock) { _enabled = value; } }
    }

    /// <summary>
    /// Thread-safe getter/setter for max entries limit
    /// </summary>
    public int MaxEntries
    {
        get { lock (_lock) { return _maxEntries; } }
        // Lowering the limit does not trim at once. Extra entries are only dropped by the next
        // Add.
        set { lock (_lock) { _maxEntries = value; } }
    }

    /// <summary>
    /// Adds a new statistics entry (only if enabled)
    /// Automatically trims if over limit
    /// </summary>
    public void Add(mmStatsEntry entry)
    {
        lock (_lock)
        {
            // The enabled check sits inside the lock, so an entry can never slip in after Enabled
            // was set to false.
            if (!_enabled) return;
            
            _entries.Add(entry);
            // The oldest entries are dropped first. With MaxEntries at 0 or below, the list
            // empties right after each Add. With 100, the 101st Add removes entry 0.
            while (_entries.Count > _maxEntries)
            {
                _entries.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Returns the last (most recent) statistics entry, or null if empty
    /// </summary>
    public mmStatsEntry? Last
    {
        get { lock (_lock) { return _entries.Count > 0 ? _entries[^1] : null; } }
    }

    /// <summary>
    /// Returns a copy of all statistics entries (oldest first)
    /// </summary>
    public List<mmStatsEntry> Entries
    {
        // A copy is returned, so callers can enumerate it while other threads keep adding.
        get { lock (_lock) { return new List<mmStatsEntry>(_entries); } }
    }

    /// <summary>
    /// Returns the number of stored entries
    /// </summary>
    public int Count
    {
        get { lock (_lock) { return _entries.Count; } }
    }

    /// <summary>
    /// Clears all stored statistics entries
    /// </summary>
    public void Clear()
    {
        lock (_lock) { _entries.Clear(); }
    }
}
