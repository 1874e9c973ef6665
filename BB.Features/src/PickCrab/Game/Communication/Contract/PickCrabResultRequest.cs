/*
 * Authenticated request body naming the pick game and the chosen crab number.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.PickCrab.Game.Communication.Contract
{
    internal class PickCrabResultRequest : AuthenticatedRequestBase
    {
        public int pickCrabId;
        public int crabNumber;
    }
}
