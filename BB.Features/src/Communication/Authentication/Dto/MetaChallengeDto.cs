/*
 * Meta challenge payload nesting round info and progress with id, total points, badge flag and an
 * expiration timestamp held as a 64-bit value. A missing timestamp deserializes to 0.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MetaChallengeDto
    {
        public PreRoundWidgetType widget_type;
        public MetaChallengeRoundInfoDto rounds_info;
        public MetaChallengeProgressDto progress;
        public int meta_challenge_id;
        public int meta_challenge_total_points;
        public bool add_bff_badge;
        public long expiration_timestamp;
    }
}
