/*
 * Reply to endround/processRound. It extends RoundRewardsDto with refund fields and exposes its
 * nested collections through five explicit IDataEnumerator implementations, so one response can be
 * scanned for rewards, quests, features, WooDto data and chef tips. Each enumeration returns an
 * empty sequence rather than null when its source fields are missing. Rewards are gathered lazily
 * from four sources in a fixed order. The other enumerations return an existing array or a new
 * one-element array.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;
using BB.Features.Communication.EndRound.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.DailyTournaments.Api;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Features.Communication.EndRound.Model
{
    public class ProcessRoundResponse : RoundRewardsDto, 
        IDataEnumerator<RewardDto>, 
        IDataEnumerator<QuestDto>, 
        IDataEnumerator<FeatureDto>,
        IDataEnumerator<WooDto>, 
        IDataEnumerator<ChefExternalTipDto>
    {
        /// <summary>
        /// Same lenient reading as in DisconnectResponse: only true, 1 and "1" give true.
        /// </summary>
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool tournament_refund;
        public string round_type;
        public int city_id;
        /// <summary>
        /// These refunds are the first items produced by the reward enumeration.
        /// </summary>
        public RewardDto[] refunds;
        public bool is_new_refund_popup_ui_enabled;

        #region Implementation of IDataEnumerator<FeatureDto>
        
        // UNITY BUG: due to the bug https://issuetracker.unity3d.com/issues/il2cpp-code-generation-for-conditional-ternary-operator-fails-when-the-return-type-is-ienumerable, do not replace if else with ternary operator
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            if (features == null)
            {
                return Enumerable.Empty<FeatureDto>();
            }

            // The array itself is returned, not a copy, so callers see the same instance.
            return features;
        }

        #endregion

        #region Implementation of IDataEnumerator<QuestDto>

        // UNITY BUG: due to the bug https://issuetracker.unity3d.com/issues/il2cpp-code-generation-for-conditional-ternary-operator-fails-when-the-return-type-is-ienumerable, do not replace if else with ternary operator
        IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate()
        {
            // The null-conditional covers both a missing city_modules and a missing blitz_quests.
            if (city_modules?.blitz_quests == null)
            {
                return Enumerable.Empty<QuestDto>();
            }

            return city_modules.blitz_quests;
        }

        #endregion

        #region Implementation of IDataEnumerator<RewardDto>

        /// <summary>
        /// An iterator, so nothing runs until the sequence is enumerated, and each enumeration
        /// rereads the fields. The order is refunds, rewards, tournament rewards, then chests. For
        /// example, refunds [A], rewards [B, C], one tournament with [D] and chests [[E], [F, G]]
        /// yield A, B, C, D, E, F, G.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            if (refunds != null)
            {
                foreach (RewardDto reward in refunds)
                {
                    yield return reward;
                }
            }

            if (rewards != null)
            {
                foreach (RewardDto reward in rewards)
                {
                    yield return reward;
                }
            }
            
            TournamentDto[] tournamentRewards = tournaments?.metadata;
            if (tournamentRewards != null)
            {
                // Tournaments with null rewards are skipped. The metadata entries themselves must
                // be non-null.
                IEnumerable<RewardDto> rewardDtos = tournamentRewards
                    .Where(t => t.rewards != null)
                        .SelectMany(t => t.rewards);
                
                foreach (RewardDto reward in rewardDtos)
                {
                    yield return reward;
                }
            }

            if (chests != null)
            {
                foreach (RewardDto[] chestRewards in chests)
                {
                    // Each inner chest array must be non-null, because a null one throws
                    // NullReferenceException here.
                    foreach (RewardDto reward in chestRewards)
                    {
                        yield return reward;
                    }
                }
            }
        }

        #endregion

        #region Implementation of IDataEnumerator<WooDto>

        // UNITY BUG: due to the bug https://issuetracker.unity3d.com/issues/il2cpp-code-generation-for-conditional-ternary-operator-fails-when-the-return-type-is-ienumerable, do not replace if else with ternary operator
        IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
        {
            if (city_modules != null)
            {
                // Exactly one element is produced whenever city_modules exists, even if woo is
                // null, so consumers can receive a null WooDto.
                IEnumerable<WooDto> variable = new WooDto[] { city_modules.woo };
                return variable;
            }
            return System.Linq.Enumerable.Empty<WooDto>();
        }

        #endregion
        
        #region Implementation of IDataEnumerator<ChefExternalTipDto>

        // UNITY BUG: due to the bug https://issuetracker.unity3d.com/issues/il2cpp-code-generation-for-conditional-ternary-operator-fails-when-the-return-type-is-ienumerable, do not replace if else with ternary operator
        IEnumerable<ChefExternalTipDto> IDataEnumerator<ChefExternalTipDto>.Enumerate()
        {
            // When tips has items it is returned as is and tip is ignored. Otherwise the single
            // tip is wrapped in an array, or an empty sequence is returned if tip is also null.
            if (tips.IsNullOrEmpty())
            {
                if (tip == null)
                {
                    return Enumerable.Empty<ChefExternalTipDto>();
                }

                return new[] {tip};
            }
            
            return tips;
        }

        #endregion
    }
}
