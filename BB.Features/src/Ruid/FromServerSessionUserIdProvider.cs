/*
 * Supplies the user id for request ids by reading it from the server session on every access, so
 * it follows changes to the session.
 */
using BB.Features.Communication;

namespace BB.Features.Ruid
{
    internal class FromServerSessionUserIdProvider : IUserIdProvider
    {
        private readonly ServerSession _session;

        public FromServerSessionUserIdProvider(ServerSession session)
        {
            _session = session;
        }

        public int UserId => _session.UserId;
    }
}
