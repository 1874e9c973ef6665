/*
 * Authenticated request body that starts a pick game for a given castle number.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.PickCrab.Game.Communication.Contract
{
    internal class PickCrabStartGameRequest : AuthenticatedRequestBase
    {
        public int pickCrabId;
        public int castleNumber;
    }
}
