/*
 * Config flags for launching gems cards automatically when a room is joined or at round summary;
 * Reset turns both off.
 */
namespace BB.Features.RoomModules.GemsCards
{
    using BB.Features.FeaturedSystem.Dto;

    public class GemsCardsAutoLaunchConfig : GameConfigBase
    {
        public bool EnableOnRoomJoined;
        public bool EnableOnRoundSummary;
        public void Reset()
        {
            EnableOnRoomJoined     = false;
            EnableOnRoundSummary   = false;
        }
    }
}
