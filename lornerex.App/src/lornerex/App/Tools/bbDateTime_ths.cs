using System;

namespace lornerex.App.Tools;

/// <summary>
/// A DateTime reached only through a lock, so a read and a write from different threads never
/// interleave. The value starts as DateTime.MinValue.
/// </summary>
public class bbDateTime_ths
{
    /// <summary>
    /// Thread-safe access only - do not use directly for read/write or comparison
    /// </summary>
    public DateTime Value
    {
        get
        {
            lock( lockObj ) return dt;
        }
        set
        {
            lock( lockObj ) dt = value;
        }
    }

    private DateTime dt = DateTime.MinValue;

    private readonly  object lockObj = new();
}
