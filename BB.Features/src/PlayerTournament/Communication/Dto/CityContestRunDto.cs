/*
 * A contest run extended with the player's standing, themes and point items.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class CityContestRunDto : ContestRunDto
    {
        public bool showInflowAnimation;
        public bool addBffBadge;
        public string inflowType;
        public bool participant;
        public int? scoreThreshold;
        public PlayerTournamentUserDto user;
        public StyleConfigsDto[] themeConfigs;
        public PlayerTournamentItemDto[] tournamentItems;
    }
}
