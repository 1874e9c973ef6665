/*
 * Authenticated request that carries whether fast-forward is on for the tutorial round.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.FtueRound.Communication
{
    public class FtueTutorialSwitchFastForwardStateRequest : AuthenticatedRequestBase
    {
        public bool isFastForwardTurnedOn;
    }
}
