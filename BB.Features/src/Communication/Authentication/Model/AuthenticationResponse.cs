/*
 * Holds the deserialized authentication reply and exposes its parts through IDataEnumerator<T> for
 * sixteen element types, so a consumer can pull one kind of data without knowing the response
 * layout. Several enumerations walk accounts[].game and flatten one collection across every
 * account, skipping accounts whose game or that collection is null. Facelift, ftue and
 * collectionPass surface as zero-or-one sequences. Every implementation except the FeatureDto one
 * is explicit, so those are reachable only through the interface type.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Models;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.Facelift.Dto;
using BB.Features.FasterProgression.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.GradualUnlock.Dto;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Tutorial.Steps;
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using BB.Utils;
using GradualUnlockDto = BB.Features.GradualUnlock.Dto.GradualUnlockDto;

namespace BB.Features.Communication.Authentication.Model
{
    public class AuthenticationResponse : IDataEnumerator<AccountDto>,
        IDataEnumerator<FeatureDto>,
        IDataEnumerator<RewardDto>,
        IDataEnumerator<CityEventsGroup>,
        IDataEnumerator<CityDataDto>,
        IDataEnumerator<BoostDto>,
        IDataEnumerator<PlayerTournamentDto>,
        IDataEnumerator<OverridenCityLevelRewards>,
        IDataEnumerator<WidgetsDecorationsDto>,
        IDataEnumerator<FaceliftDto>,
        IDataEnumerator<FtueDto>,
        IDataEnumerator<TutorialStepIdWrapper>,
        IDataEnumerator<FasterProgressionCollectionDto>,
        IDataEnumerator<FasterProgressionStarsProgressDto>,
        IDataEnumerator<GradualUnlockFeatureDto>,
        IDataEnumerator<CollectionPassDto>
    {
        public AccountDto[] accounts;
        public FeatureDto[] features;
        public OneRewardDto oneReward;
        public OneRewardTierDto[] oneRewardTiers;
        public PreloaderDto preloader;
        public ModeratorList moderatorList;
        public FaceliftDto facelift;
        public TeamsUnlockDto clans;
        public GradualUnlockDto gradualUnlock;
        public AccountStatus state;
        public bool isInstalled;
        public WidgetsDecorationsDto topPanelWidgetsDecorations;
        public string loginToken;
        public string static_data_version;
        public FasterProgressionDto fasterProgression;
        public CollectionPassDto collectionPass;

        /// <summary>
        /// A null accounts array becomes an empty sequence here, unlike the account-walking
        /// enumerations below, which all need accounts to be set.
        /// </summary>
        IEnumerable<AccountDto> IDataEnumerator<AccountDto>.Enumerate() => accounts ?? Enumerable.Empty<AccountDto>();

        /// <summary>
        /// Public rather than explicit, so it is also the class's own Enumerate method; a null
        /// features array gives an empty sequence.
        /// </summary>
        public IEnumerable<FeatureDto> Enumerate() => features ?? Enumerable.Empty<FeatureDto>();

        /// <summary>
        /// This is an iterator, so nothing runs until it is enumerated, and a null accounts array
        /// throws at the first MoveNext rather than at the call. Each account yields up to two
        /// groups, blitz events before card sale; for example, two accounts with both set give four
        /// groups in account order.
        /// </summary>
        IEnumerable<CityEventsGroup> IDataEnumerator<CityEventsGroup>.Enumerate()
        {
            foreach (var account in accounts)
            {
                // Accounts without a game or city_modules contribute nothing.
                if (account.game?.city_modules == null)
                {
                    continue;
                }

                if (account.game.city_modules.blitz_events != null)
                {
                    yield return new CityEventsGroup(account.game.city_modules.blitz_events);
                }

                if (account.game.city_modules.card_sale != null)
                {
                    yield return new CityEventsGroup(account.game.city_modules.card_sale);
                }
            }
        }

        /// <summary>
        /// Built eagerly into a list: the bingo_rounds of every account come first, then each
        /// feature's rewards in feature order. For example, accounts with 2 and 1 bingo rounds plus
        /// one feature with 3 rewards give 6 entries, with the 3 bingo rewards first. Null features
        /// or a feature's null rewards are skipped; a null accounts array makes Where throw.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            var rewards = new List<RewardDto>();

            rewards.AddRange(accounts
                .Where(a => a.game?.bingo_rounds != null)
                .SelectMany(a => a.game.bingo_rounds));

            if (features != null)
            {
                foreach (var group in features)
                {
                    if (group.rewards == null)
                    {
                        continue;
                    }

                    foreach (var rewardDto in group.rewards)
                    {
                        rewards.Add(rewardDto);
                    }
                }
            }

            return rewards;
        }

        /// <summary>
        /// Where validates its source immediately, so a null accounts array throws
        /// ArgumentNullException at the call, not at enumeration.
        /// </summary>
        IEnumerable<CityDataDto> IDataEnumerator<CityDataDto>.Enumerate() => accounts
            .Where(a => a.game?.city_data != null)
            .SelectMany(a => a.game.city_data);

        /// <summary>
        /// Boosts and tournaments below follow the same flattening pattern as city_data.
        /// </summary>
        IEnumerable<BoostDto> IDataEnumerator<BoostDto>.Enumerate() => accounts
            .Where(a => a.game?.boosts != null)
            .SelectMany(a => a.game.boosts);

        IEnumerable<PlayerTournamentDto> IDataEnumerator<PlayerTournamentDto>.Enumerate() => accounts
            .Where(a => a.game?.tournaments != null)
            .SelectMany(a => a.game.tournaments);

        /// <summary>
        /// Each entry of an account's city_achievement_reward_override becomes one
        /// OverridenCityLevelRewards built from its Key and Value. Entries from all accounts are
        /// concatenated, so the same key can appear more than once.
        /// </summary>
        IEnumerable<OverridenCityLevelRewards> IDataEnumerator<OverridenCityLevelRewards>.Enumerate()
        {
            return accounts
                .Where(a => a.game?.city_achievement_reward_override != null)
                .SelectMany(RetrieveOverridenCityLevelRewards);
        }

        /// <summary>
        /// Relies on the Where above having already excluded accounts with a null game or a null
        /// override.
        /// </summary>
        private static IEnumerable<OverridenCityLevelRewards> RetrieveOverridenCityLevelRewards(AccountDto accountDto)
        {
            return accountDto.game.city_achievement_reward_override
                .Select(c => new OverridenCityLevelRewards(c.Key, c.Value));
        }

        /// <summary>
        /// Always exactly one element, even when topPanelWidgetsDecorations is null, so consumers
        /// can receive a null item; facelift and collectionPass instead yield nothing when null.
        /// </summary>
        IEnumerable<WidgetsDecorationsDto> IDataEnumerator<WidgetsDecorationsDto>.Enumerate() => new[] { topPanelWidgetsDecorations };

        IEnumerable<FaceliftDto> IDataEnumerator<FaceliftDto>.Enumerate()
        {
            if (facelift != null)
            {
                yield return facelift;
            }
        }

        /// <summary>
        /// Only the first account with a non-null ftue is used, and ftue on later accounts is
        /// ignored. As an iterator, it throws for a null accounts array only when enumerated.
        /// </summary>
        IEnumerable<FtueDto> IDataEnumerator<FtueDto>.Enumerate()
        {
            var ftue = accounts.FirstOrDefault(a => a.game?.ftue != null)?.game.ftue;
            if (ftue != null)
            {
                yield return ftue;
            }
        }

        /// <summary>
        /// Flattens the tutorial_completed ids of every account and wraps each one, so ids repeated
        /// across accounts stay repeated. Accounts whose list fails the IsNullOrEmpty check are
        /// skipped.
        /// </summary>
        IEnumerable<TutorialStepIdWrapper> IDataEnumerator<TutorialStepIdWrapper>.Enumerate()
        {
            return accounts.Where(a => a.game != null && !a.game.tutorial_completed.IsNullOrEmpty())
                .SelectMany(a => a.game.tutorial_completed)
                .Select(id => new TutorialStepIdWrapper(id));
        }

        IEnumerable<FasterProgressionCollectionDto> IDataEnumerator<FasterProgressionCollectionDto>.Enumerate()
        {
            // The ?. stops only at a null fasterProgression; once that is set, collectionsData
            // must be non-null or this throws NullReferenceException. A null collections array
            // yields an empty sequence.
            return fasterProgression?.collectionsData.collections ?? Enumerable.Empty<FasterProgressionCollectionDto>();
        }

        IEnumerable<FasterProgressionStarsProgressDto> IDataEnumerator<
            FasterProgressionStarsProgressDto>.Enumerate()
        {
            // Same rule: starsData must be non-null whenever fasterProgression is set.
            return fasterProgression?.starsData.starsProgresses ?? Enumerable.Empty<FasterProgressionStarsProgressDto>();
        }

        IEnumerable<GradualUnlockFeatureDto> IDataEnumerator<GradualUnlockFeatureDto>.Enumerate()
        {
            // Empty when either gradualUnlock or its features is null.
            return gradualUnlock?.features ?? Enumerable.Empty<GradualUnlockFeatureDto>();
        }

        IEnumerable<CollectionPassDto> IDataEnumerator<CollectionPassDto>.Enumerate()
        {
            if (collectionPass != null)
            {
                yield return collectionPass;
            }
        }
    }
}
