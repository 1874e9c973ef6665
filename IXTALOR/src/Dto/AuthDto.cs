/*
 * Authorization request body: the renewal payload of client info and extra params plus the access
 * token.
 */
using System.Collections.Generic;

namespace IXTALOR.Dto {
    internal sealed class AuthDto : ProlongDto {
        public readonly string accessToken;

        public AuthDto(string accessToken, ClientInfo client,
                       Dictionary<string, string> extraParams = null) : base(client, extraParams) {
            this.accessToken = accessToken;
        }
    }
}
