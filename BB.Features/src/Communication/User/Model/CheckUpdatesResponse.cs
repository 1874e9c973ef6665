/*
 * Holds the reply to a check-updates call and exposes its parts through IDataEnumerator, one
 * explicit implementation per item type, so each consumer pulls only the type it handles. Most
 * enumerators turn a null array or section into an empty sequence instead of failing. Rewards are
 * merged from several fields into one list, and a numeric credit refund becomes a synthetic
 * credits reward. City event groups and quests are both read from city_modules.
 */
using BB.Features.CityEvents;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using BB.Features.Communication.EndRound.Dto;
using BB.Features.Albums.Common.Communication;
using HeaderDto = BB.Features.Communication.User.Dto.HeaderDto;

namespace BB.Features.Communication.User.Model
{
    public class CheckUpdatesResponse :
        IDataEnumerator<FeatureDto>,
        IDataEnumerator<RewardDto>,
        IDataEnumerator<CityEventsGroup>,
        IDataEnumerator<CityDataDto>,
        IDataEnumerator<BoostDto>,
        IDataEnumerator<QuestDto>,
        IDataEnumerator<InboxTimerDto>,
        IDataEnumerator<WidgetsDecorationsDto>,
        IDataEnumerator<FtueDto>
    {
        public HeaderDto header;
        public Dictionary<int, int> powerupsHash;
        public FeatureDto[] features;

        public DailyBonusDto daily_bonus;
        public RewardDto[] rewards;
        public ModeratorList moderatorList;
        public int? credit_refund;
        public int cards_played;
        public AlbumStatusDto[] albums;
        public CityModuleDto city_modules;
        public CityDataDto[] city_data;
        public DeeplinkDataDto deeplink_data;
        public RewardDto[] free_round_refunds;
        public FeaturedDocksDto featuredDocks;
        public InboxDto inbox;
        public LevelDto[] levels;
        public int? client_store_version;
        public PendingResultDto[] pending_results;
        public AchievementBadgeVisibilityDto[] badges_visibility;
        public AchievementBadgeDto[] badges;
        public MetaEventsDto metaEvents;
        public long timestamp;
        public string dwSessionId;
        public Dictionary<string, bool> client_feature_state;
        public WidgetsDecorationsDto topPanelWidgetsDecorations;
        public FtueDto ftue;

        /// <summary>
        /// Explicit interface implementations are reachable only through the interface, so callers
        /// cast to IDataEnumerator&lt;T&gt; to pick the item type.
        /// </summary>
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            return features ?? Enumerable.Empty<FeatureDto>();
        }

        /// <summary>
        /// Builds the list in this order: top-level rewards, free round refunds, the credit refund,
        /// then every feature's rewards in feature order. Example: 2 rewards, 1 refund,
        /// credit_refund 50 and one feature with 3 rewards give 7 items, the fourth being a 50
        /// credit refund reward.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            var result = new List<RewardDto>();

            if (rewards != null)
            {
                result.AddRange(rewards);
            }

            if (free_round_refunds != null)
            {
                result.AddRange(free_round_refunds);
            }

            if (credit_refund != null)
            {
                var reward = CreateRefundReward(credit_refund.Value);
                result.Add(reward);
            }

            // Returning here keeps the items already collected from the other fields.
            if (features == null)
            {
                return result;
            }

            foreach (var feature in features)
            {
                // Features without rewards are skipped, not treated as an error.
                if (feature.rewards == null)
                {
                    continue;
                }

                foreach (var rewardDto in feature.rewards)
                {
                    result.Add(rewardDto);
                }
            }

            return result;
        }

        /// <summary>
        /// Boosts come from the header; a null boosts array yields an empty sequence.
        /// </summary>
        IEnumerable<BoostDto> IDataEnumerator<BoostDto>.Enumerate()
        {
            return header.boosts ?? Enumerable.Empty<BoostDto>();
        }

        /// <summary>
        /// An iterator, so city_modules is read when the sequence is enumerated, not when this
        /// method is called; it yields at most two groups, blitz events first, then card sale.
        /// </summary>
        IEnumerable<CityEventsGroup> IDataEnumerator<CityEventsGroup>.Enumerate()
        {
            if (city_modules == null)
            {
                yield break;
            }

            if (city_modules.blitz_events != null)
            {
                yield return new CityEventsGroup(city_modules.blitz_events);
            }

            if (city_modules.card_sale != null)
            {
                yield return new CityEventsGroup(city_modules.card_sale);
            }
        }

        /// <summary>
        /// Quests are taken only from city_modules.blitz_quests; the top-level response has no
        /// quest list of its own.
        /// </summary>
        IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate()
        {
            if (city_modules == null)
            {
                return Enumerable.Empty<QuestDto>();
            }

            return city_modules.blitz_quests ?? Enumerable.Empty<QuestDto>();
        }

        IEnumerable<CityDataDto> IDataEnumerator<CityDataDto>.Enumerate()
        {
            return city_data ?? Enumerable.Empty<CityDataDto>();
        }

        /// <summary>
        /// Each null-conditional step means a missing inbox, data or timers all give an empty
        /// sequence.
        /// </summary>
        IEnumerable<InboxTimerDto> IDataEnumerator<InboxTimerDto>.Enumerate()
        {
            return inbox?.data?.timers ?? Enumerable.Empty<InboxTimerDto>();
        }

        /// <summary>
        /// The int refund is widened to long and tagged as a credits reward from the refund event,
        /// so it flows through the same reward handling as server-sent rewards.
        /// </summary>
        private static RewardDto CreateRefundReward(long amount)
        {
            return new RewardDto
            {
                amount = amount,
                type_id = RewardType.Credits,
                event_id = RewardEvent.Refund
            };
        }

        /// <summary>
        /// Returns a single-element sequence holding the field as it is, with no null check.
        /// </summary>
        IEnumerable<WidgetsDecorationsDto> IDataEnumerator<WidgetsDecorationsDto>.Enumerate()
        {
            return new[] { topPanelWidgetsDecorations };
        }

        /// <summary>
        /// Yields ftue as one element when present, otherwise an empty sequence.
        /// </summary>
        IEnumerable<FtueDto> IDataEnumerator<FtueDto>.Enumerate()
        {
            if (ftue == null)
            {
                return Enumerable.Empty<FtueDto>();
            }

            IEnumerable<FtueDto> ftueDto = new FtueDto[] { ftue };

            return ftueDto;
        }
    }
}
