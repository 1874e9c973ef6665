// Replaces the EventStream library's ambient context interface (stand-in written from the game's callers).
using System.Collections.Generic;

namespace EventStream
{
    /// <summary>
    /// Values sent with every event (user, session, device, ...). GetValues gives them as they
    /// are at the moment an event is built; GetValue reads one of them, null when unset.
    /// UserSeed (0 to 99) decides which users fall in a sample.
    /// </summary>
    public interface IAmbientContext
    {
        int UserSeed { get; set; }

        object GetValue(string key);

        IEnumerable<KeyValuePair<string, object>> GetValues();
    }
}
