/*
 * Auth endpoint reply holding the socket session id and optional transport settings.
 */
namespace IXTALOR.Dto {
    public sealed class AuthResponseDto {
        public string socketSession;
        public TransportSettings[] transports;
    }
}
