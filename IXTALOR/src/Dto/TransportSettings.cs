/*
 * One transport option from an auth reply: its type, sub-protocols and free-form parameters.
 */
using System.Collections.Generic;

namespace IXTALOR.Dto {
    public sealed class TransportSettings {
        public string type;
        public SubProtocolSettings[] subProtocols;
        public Dictionary<string, object> parameters;
    }
}
