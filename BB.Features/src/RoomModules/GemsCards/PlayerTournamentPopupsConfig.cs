/*
 * Config holding two display flags, show_participants and show_pending.
 */
namespace BB.Features.RoomModules.GemsCards
{
    using BB.Features.FeaturedSystem.Dto;

    public class PlayerTournamentPopupsConfig : GameConfigBase
    {
        public bool show_participants;

        public bool show_pending;
    }
}
