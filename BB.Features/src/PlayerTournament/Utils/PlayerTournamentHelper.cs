/*
 * Translates strings from the tournament payload into feature enums by exact, case-sensitive
 * matching, with a fallback for anything unmatched.
 */
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Communication.Dto;

namespace BB.Features.PlayerTournament.Utils
{
    public class PlayerTournamentHelper : IPlayerTournamentHelper
    {
        /// <summary>
        /// "MODIFIER" and any unrecognised or null value both map to DaubToCollect, so only "BINGO"
        /// yields Bingos.
        /// </summary>
        public TournamentInflowType ConvertToInflowType(string inflowType)
        {
            switch (inflowType)
            {
                case "MODIFIER": return TournamentInflowType.DaubToCollect;
                case "BINGO"   : return TournamentInflowType.Bingos;
            }
            
            return TournamentInflowType.DaubToCollect;
        }

        /// <summary>
        /// An unknown or null status becomes Undefined, which TournamentFacade's refresh rejects as
        /// DataUnsuitable; each listed status maps to exactly one tab type.
        /// </summary>
        public TournamentTabType ConvertToTabType(string playerStatus)
        {
            switch(playerStatus)
            {
                case "NOT_ENOUGH_SCORE"        : return TournamentTabType.PendingBalance;
                case "PARTICIPANT"             : return TournamentTabType.ParticipantLive;
                case "WAS_LATE_TO_ENTER_BOARD" : return TournamentTabType.PendingLose;
                case "WON"                     : return TournamentTabType.ParticipantWon;
                case "LOST"                    : return TournamentTabType.ParticipantLose;
                case "COLLECTED_REWARD"        : return TournamentTabType.ParticipantCollect;
                case "CONFIRMED_LOST"          : return TournamentTabType.ParticipantConfirmedLost;
            }

            return TournamentTabType.Undefined;
        }
    }
}
