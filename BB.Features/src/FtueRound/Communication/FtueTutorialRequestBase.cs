/*
 * Base for tutorial round requests, adding the round id to an authenticated request.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.FtueRound.Communication
{
    internal abstract class FtueTutorialRequestBase : AuthenticatedRequestBase
    {
        public int roundId;
    }
}
