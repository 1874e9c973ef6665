/*
 * Holds the badge style for a tournament postcard.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    internal class PlayerTournamentPostCardDto
    {
        public StyleUiDto badge;
    }
}
