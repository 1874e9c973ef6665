/*
 * Authenticated request carrying a city id and an aim value for one kick-ball call.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api
{
    internal class WomenSoccerKickBallRequest : AuthenticatedRequestBase
    {
        // ReSharper disable NotAccessedField.Global
        public int cityId;

        public int aim;
        // ReSharper restore NotAccessedField.Global
    }
}
