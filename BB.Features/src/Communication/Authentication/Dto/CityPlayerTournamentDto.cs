/*
 * Player-tournament state for a city. rank, threshold and timer are nullable, so null marks a
 * value the payload left out, distinct from a real 0.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CityPlayerTournamentDto
    {
        public bool enabled;

        public bool add_bff_badge;

        public int tournament_id;

        public int theme_id;

        public int? rank;

        public int? threshold;

        public bool is_participant;

        public int total_points;

        public long? timer;

        public StyleConfigsDto[] configs;

        public int[] points_by_mode;
        
        public int inflow_type;

        public bool is_show_inflow_animation;
    }
}
