/*
 * Exposes a string-keyed dictionary of session state, handed to protocol factories.
 */
using System.Collections.Generic;

namespace IXTALOR {
    public interface ISessionStorage {
        IDictionary<string, object> Storage { get; }
    }
}
