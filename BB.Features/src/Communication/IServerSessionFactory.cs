/*
 * Creates a ServerSession from an authentication response.
 */
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication
{
    public interface IServerSessionFactory
    {
        ServerSession Create(AuthenticationResponse response);
    }
}
