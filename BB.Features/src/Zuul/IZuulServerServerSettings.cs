/*
 * Server settings extended with a flag for sending the user session as query parameters.
 */
using BB.Networking;

namespace BB.Features.Zuul
{
    public interface IZuulServerServerSettings : IServerSettings
    {
        bool UserSessionAsQueryParams { get; }
    }
}
