using System.Collections.Concurrent;
using System.Collections.Generic;

namespace IXTALOR {
    /// <summary>
    /// Thread-safe key-value state of one client session.
    /// </summary>
    public class SessionStorage : ISessionStorage {
        public IDictionary<string, object> Storage { get; } = new ConcurrentDictionary<string, object>();
    }
}
