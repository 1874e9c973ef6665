/*
 * Session-renewal request body with client info and extra params; a null params dictionary is
 * replaced by an empty one, so the field is never null.
 */
using System.Collections.Generic;

namespace IXTALOR.Dto {
    internal class ProlongDto {
        public readonly ClientInfo client;
        public readonly Dictionary<string, string> extraParams;

        public ProlongDto(ClientInfo client, Dictionary<string, string> extraParams = null) {
            this.client = client;
            this.extraParams = extraParams ?? new Dictionary<string, string>();
        }
    }
}
