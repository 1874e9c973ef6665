/*
 * Marks an object that carries a settable DateTime timestamp.
 */
using System;

namespace BB.Features.Communication
{
    public interface INeedTimestamp
    {
        DateTime Timestamp { get; set; }
    }
}
