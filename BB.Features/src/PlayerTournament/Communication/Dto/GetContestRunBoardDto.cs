/*
 * Contest board data that the tournament frontend API returns when contests are enabled, converted
 * into PlayerTournamentModel.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class GetContestRunBoardDto : IDataEnumerator<FeatureDto>
    {
        public string runId;
        public int scoreThreshold;
        public string inflowType;
        public int themeId;
        public bool participant;
        public CurrentPlayerDto currentUser;
        public bool firstOpen;
        public long timeToFinishMs;
        public long timeLeftToEnterBoardMs;
        public string playerStatus;
        public PlayerDto[] players;
        public StyleConfigsDto[] themeConfigs;
        public ContestTournamentItemDto[] tournamentItems;
        public ContestPrizeDto[] prizeTable;
        public FeatureDto[] features;
        public int? badgeId;
        public int viralReferenceId;
        
        /// <summary>
        /// This is an explicit interface member, reachable only through IDataEnumerator; a null
        /// features array enumerates as empty.
        /// </summary>
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() => features ?? Enumerable.Empty<FeatureDto>();
    }
}
