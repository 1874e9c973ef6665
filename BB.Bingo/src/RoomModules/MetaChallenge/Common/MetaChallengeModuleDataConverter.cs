/*
 * Converts the server's meta challenge DTO into the two models the room module keeps: one for the
 * challenge itself and one for its round state. The info provider calls both methods on the same
 * DTO whenever the module section is collected.
 */
using BB.Bingo.RoomModules.MetaChallenge.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal class MetaChallengeModuleDataConverter : IMetaChallengeModuleDataConverter
    {
        public MetaChallengeInfoModel ToInfoModel(MetaChallengeDto dto)
        {
            return new MetaChallengeInfoModel(
                dto.meta_challenge_id, 
                dto.meta_challenge_total_points,
                dto.add_bff_badge,
                dto.expiration_timestamp,
                dto.widget_type);
        }

        /// <summary>
        /// Reads the nested rounds_info and progress objects, so both must be non-null. Each reward
        /// list is mapped item by item through ToModel into a new array.
        /// </summary>
        public MetaChallengeRoundInfoModel ToRoundInfoModel(MetaChallengeDto dto)
        {
            return new MetaChallengeRoundInfoModel(
                dto.rounds_info.current_round_number,
                dto.rounds_info.max_round_number,
                dto.progress.round_progress,
                dto.progress.current_rewards.SelectArray(r => r.ToModel()),
                dto.progress.final_rewards.SelectArray(r => r.ToModel())
            );
        }
    }
}
