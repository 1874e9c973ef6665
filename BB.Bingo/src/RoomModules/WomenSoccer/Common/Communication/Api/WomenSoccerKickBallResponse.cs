using BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api
{
    /// <summary>
    /// Lowercase fields match the server JSON. Missing values deserialize to their defaults.
    /// </summary>
    internal class WomenSoccerKickBallResponse
    {
        // ReSharper disable once UnassignedField.Global
        public int shotsLeft;

        // ReSharper disable once UnassignedField.Global
        public int aimSpeed;

        // ReSharper disable once UnassignedField.Global
        public bool scored;

        // ReSharper disable once UnassignedField.Global
        public int target;

        // ReSharper disable once UnassignedField.Global
        public int progression;

        // ReSharper disable once UnassignedField.Global
        public WomenSoccerAffectedTierDto[] affectedTiers;
    }
}
