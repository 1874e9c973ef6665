/*
 * Tournament data from the tournament API, used when contests are disabled; its fields use
 * snake_case names, unlike the contest DTOs.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Common;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PlayerTournamentDto : IDataEnumerator<FeatureDto>
    {
        public int tournament_id;
        public TournamentStatus status;
        public long end_date;
        public long? last_time_to_reach;
        public CurrentUserDto current_user;
        public UserDto[] participants;
        public PrizeDto[] prize_table;
        public int segment_id;
        public int group_id;
        public int theme_id;
        public TournamentTabType current_tab_type;
        public bool is_maintenance;
        public FeatureDto[] features;
        public TournamentItemDto[] tournament_items;
        public StyleConfigsDto[] configs;
        public TournamentIndicatorType indicator;
        public TournamentInflowType inflow_type;
        public int? badge_id;

        /// <summary>
        /// Explicit interface member, so it is visible only through IDataEnumerator; null features
        /// give an empty sequence.
        /// </summary>
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() => features ?? Enumerable.Empty<FeatureDto>();
    }
}
