/*
 * Feeds one deserialized server response into a set of typed collectors, each of which pulls out
 * one kind of item. A caller passes the response, a settings value naming which kinds to collect,
 * and the RPC method name. GetCollectors walks the settings in a fixed order and, for each
 * selected kind, hands the response to the matching collector through one of the static
 * CollectAsync adapters. The innermost adapter forwards only when the response implements
 * IDataEnumerator for that item type, so a flag may be set for data the response does not carry.
 * Each collector is invoked synchronously on the calling thread, so the task handed back is
 * already complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.CityEvents;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.Rewards;
using BB.Features.Communication.User.Dto;
using BB.Features.DailyBonus;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.Facelift;
using BB.Features.Facelift.Dto;
using BB.Features.FasterProgression.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using Core.Utils;
using Core;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Ioc;
using XLog;
using BB.Features.Communication.Authentication;
using Core.Cache;
using BB.Features.GradualUnlock;
using BB.Features.GradualUnlock.Dto;
using BB.Features.City.Models;

namespace BB.Features.Communication.Common.RequestConveyors
{
    /// <summary>
    /// Holds 23 collectors: 21 arrive through the constructor and two, rewards and boosts, are
    /// resolved from the container on demand. No per-response state is kept, so one instance serves
    /// successive responses; the only mutable state is the disposed flag and the two lazily filled
    /// fields.
    /// </summary>
    internal class ResponseDataCollector : IResponseDataCollector
    {
        /// <summary>
        /// Static, so it is shared by every instance; in this class it only reports collect calls
        /// made after Dispose.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ResponseDataCollector));

        /// <summary>
        /// Used only to resolve the rewards and boosts collectors the first time their flags are
        /// seen.
        /// </summary>
        private readonly IContainer _container;
        /// <summary>
        /// Serves purely as a disposed flag read at the entry of CollectAsync; its token is never
        /// passed to any collector.
        /// </summary>
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        /// <summary>
        /// The only collector with the diagnostics interface, and the only one that receives the
        /// rpcMethod string given to CollectAsync.
        /// </summary>
        private readonly IRequestDataCollectorWithDiagnostics<FeatureDto> _fsCollector;
        private readonly IRequestCollector<QuestDto> _questsCollector;
        private readonly IRequestCollector<CityEventsGroup> _cityEventsCollector;
        private readonly IRequestCollector<SelectedCityEventsGroup> _selectedCityEventsCollector;
        private readonly IRequestCollector<CityDataDto> _cityDataCollector;
        private readonly IRequestCollector<InboxTimerDto> _timersCollector;
        private readonly IRequestCollector<DailyBonusWheelGroup> _dailyBonusWheelCollector;
        private readonly IRequestCollector<WooDto> _wheelOfOffersCollector;
        private readonly IRequestCollector<AccountDto> _accountDataCollector;
        private readonly IRequestCollector<PlayerTournamentDto> _tournamentsCollector;
        private readonly IRequestCollector<ChefExternalTipDto> _chefTipCollector;
        private readonly IRequestCollector<OverridenCityLevelRewards> _overridenCityLevelRewardsCollector;
        private readonly IRequestCollector<DailyWheelCollectBannerRewardsDto> _dailyWheelCollectBannerRewardsCollector;
        private readonly IRequestCollector<WidgetsDecorationsDto> _widgetsDecorationsCollector;
        private readonly IRequestCollector<FtueDto> _ftueModelCollector;
        private readonly IRequestCollector<TutorialStepIdWrapper> _tutorialStepsCollector;
        private readonly IRequestCollector<FaceliftDto> _faceliftCollector;
        private readonly IRequestCollector<FasterProgressionCollectionDto> _fasterProgressionCollectionsCollector;
        private readonly IRequestCollector<FasterProgressionStarsProgressDto> _fasterProgressionStarsProgressCollector;
        private readonly IRequestCollector<GradualUnlockFeatureDto> _gradualUnlockCollector;
        private readonly IRequestCollector<CollectionPassDto> _collectionPassCollector;
        /// <summary>
        /// Not readonly because GetCollectors assigns it on first use with ??=; it stays null until
        /// a response is collected with the rewards flag set.
        /// </summary>
        private IRequestCollector<Communication.Rewards.Dto.RewardDto> _rewardsCollector;
        /// <summary>
        /// Follows the same lazy pattern as the rewards field and is filled only when the boosts
        /// flag is first set.
        /// </summary>
        private IRequestCollector<BoostDto> _boostsCollector;

        /// <summary>
        /// Takes the container plus 21 collectors; rewards and boosts are not parameters and come
        /// from the container instead.
        /// </summary>
        public ResponseDataCollector(IContainer container,
            IRequestDataCollectorWithDiagnostics<FeatureDto> fsCollector,
            IRequestCollector<CityEventsGroup> cityEventsCollector,
            IRequestCollector<SelectedCityEventsGroup> selectedCityEventsCollector,
            IRequestCollector<CityDataDto> cityDataCollector,
            IRequestCollector<QuestDto> questsCollector,
            IRequestCollector<InboxTimerDto> timersCollector,
            IRequestCollector<DailyBonusWheelGroup> dailyBonusWheelCollector,
            IRequestCollector<WooDto> wheelOfOffersCollector,
            IRequestCollector<AccountDto> accountDataCollector,
            IRequestCollector<PlayerTournamentDto> tournamentsCollector,
            IRequestCollector<ChefExternalTipDto> chefTipCollector,
            IRequestCollector<OverridenCityLevelRewards> overridenCityLevelRewardsCollector,
            IRequestCollector<DailyWheelCollectBannerRewardsDto> dailyWheelCollectBannerRewardsCollector,
            IRequestCollector<WidgetsDecorationsDto> widgetsDecorationsCollector,
            IRequestCollector<FtueDto> ftueModelCollector,
            IRequestCollector<TutorialStepIdWrapper> tutorialStepsCollector,
            IRequestCollector<FaceliftDto> faceliftCollector,
            IRequestCollector<FasterProgressionCollectionDto> fasterProgressionCollectionsCollector,
            IRequestCollector<FasterProgressionStarsProgressDto> fasterProgressionStarsProgressCollector,
            IRequestCollector<GradualUnlockFeatureDto> gradualUnlockCollector,
            IRequestCollector<CollectionPassDto> collectionPassCollector)
        {
            // Arguments are stored without null checks, so a null collector goes unnoticed until a
            // response is collected with its flag set.
            _container = container;
            _fsCollector = fsCollector;
            _cityEventsCollector = cityEventsCollector;
            _selectedCityEventsCollector = selectedCityEventsCollector;
            _cityDataCollector = cityDataCollector;
            _questsCollector = questsCollector;
            _timersCollector = timersCollector;
            _dailyBonusWheelCollector = dailyBonusWheelCollector;
            _wheelOfOffersCollector = wheelOfOffersCollector;
            _accountDataCollector = accountDataCollector;
            _tournamentsCollector = tournamentsCollector;
            _chefTipCollector = chefTipCollector;
            _overridenCityLevelRewardsCollector = overridenCityLevelRewardsCollector;
            _dailyWheelCollectBannerRewardsCollector = dailyWheelCollectBannerRewardsCollector;
            _widgetsDecorationsCollector = widgetsDecorationsCollector;
            _ftueModelCollector = ftueModelCollector;
            _tutorialStepsCollector = tutorialStepsCollector;
            _faceliftCollector = faceliftCollector;
            _fasterProgressionCollectionsCollector = fasterProgressionCollectionsCollector;
            _fasterProgressionStarsProgressCollector = fasterProgressionStarsProgressCollector;
            _gradualUnlockCollector = gradualUnlockCollector;
            _collectionPassCollector = collectionPassCollector;
        }

        /// <summary>
        /// Returns a task that waits on every collector chosen by the settings flags. After Dispose
        /// it logs and returns a completed task without touching the response.
        /// </summary>
        public Task CollectAsync<T>(T response, ResponseDataCollectorSettings settings, string rpcMethod)
            where T : class
        {
            // Checked before any collector is resolved or invoked, so a disposed instance never
            // resolves the lazy rewards or boosts collectors.
            if (_cancellation.IsCancellationRequested)
            {
                Log.Info("Trying to collect response data when the collector is already disposed. Exit");
                return TaskUtils.CompletedTask;
            }

            // Task.WhenAll consumes the lazy iterator here, so collectors run in the order of the
            // flag checks below. Each helper runs synchronously and returns a completed task.
            return Task.WhenAll(GetCollectors(response, settings, rpcMethod));
        }

        /// <summary>
        /// Yields one task per set flag in a fixed order. With no flags set it yields nothing and
        /// WhenAll completes at once.
        /// </summary>
        private IEnumerable<Task> GetCollectors<T>(T response, ResponseDataCollectorSettings settings,
            string rpcMethod) where T : class
        {
            // Worked example: with CollectFeatures and CollectQuests set and a response that
            // implements only IDataEnumerator<QuestDto>, this block yields a task that does no
            // work because the type check fails. The quests block yields one that collects, and
            // WhenAll receives two completed tasks.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectFeatures))
                yield return CollectAsync<T, FeatureDto>(response, _fsCollector, rpcMethod);

            // The rewards collector is not injected. It is resolved from the container on first
            // use and then cached in the field.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectRewards))
                yield return CollectAsync<T, Rewards.Dto.RewardDto>(response, _rewardsCollector ??= _container.Resolve<IRequestCollector<Communication.Rewards.Dto.RewardDto>>());

            // Each flag is tested on its own, so a response that implements both enumerator
            // interfaces feeds city events here and selected city events in the next block.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectCityEvents))
                yield return CollectAsync<T, CityEventsGroup>(response, _cityEventsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectSelectedCityEvents))
                yield return CollectAsync<T, SelectedCityEventsGroup>(response, _selectedCityEventsCollector);

            // Boosts are resolved lazily like rewards, so nothing is resolved unless a response
            // asks for boosts.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectBoosts))
                yield return CollectAsync<T, BoostDto>(response, _boostsCollector ??= _container.Resolve<IRequestCollector<BoostDto>>());

            // The blocks run top to bottom, and moving one changes the order in which collectors
            // see the same response.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectCityData))
                yield return CollectAsync<T, CityDataDto>(response, _cityDataCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectQuests))
                yield return CollectAsync<T, QuestDto>(response, _questsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectTimers))
                yield return CollectAsync<T, InboxTimerDto>(response, _timersCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectWheelOfOffers))
                yield return CollectAsync<T, WooDto>(response, _wheelOfOffersCollector);

            // One flag drives two collectors: the wheel groups and the banner rewards both read
            // from the same response.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectDailyBonusWheel))
            {
                // Wheel groups are collected before banner rewards because the yields run in this
                // order; each still depends on the response implementing its own enumerator
                // interface.
                yield return CollectAsync<T, DailyBonusWheelGroup>(response, _dailyBonusWheelCollector);
                // The banner rewards collector has no flag of its own, so it can only run together
                // with the wheel groups.
                yield return CollectAsync<T, DailyWheelCollectBannerRewardsDto>(response, _dailyWheelCollectBannerRewardsCollector);
            }

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectAccountData))
                yield return CollectAsync<T, AccountDto>(response, _accountDataCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectTournaments))
                yield return CollectAsync<T, PlayerTournamentDto>(response, _tournamentsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectChefTip))
                yield return CollectAsync<T, ChefExternalTipDto>(response, _chefTipCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectOverridenCityLevelRewards))
                yield return CollectAsync<T, OverridenCityLevelRewards>(response, _overridenCityLevelRewardsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectWidgetsDecorations))
                yield return CollectAsync<T, WidgetsDecorationsDto>(response, _widgetsDecorationsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectFtueModel))
                yield return CollectAsync<T, FtueDto>(response, _ftueModelCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectTutorialSteps))
                yield return CollectAsync<T, TutorialStepIdWrapper>(response, _tutorialStepsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectFacelift))
                yield return CollectAsync<T, FaceliftDto>(response, _faceliftCollector);

            // Faster progression is split over two independent flags, one for collections and the
            // next for stars progress, each with its own collector.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectFasterProgressionCollections))
                yield return CollectAsync<T, FasterProgressionCollectionDto>(response, _fasterProgressionCollectionsCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectFasterProgressionStarsProgresses))
                yield return CollectAsync<T, FasterProgressionStarsProgressDto>(response, _fasterProgressionStarsProgressCollector);

            if (settings.HasFlag(ResponseDataCollectorSettings.CollectGradualUnlock))
                yield return CollectAsync<T, GradualUnlockFeatureDto>(response, _gradualUnlockCollector);

            // After this last check the iterator ends and WhenAll builds its combined task from
            // whatever was yielded.
            if (settings.HasFlag(ResponseDataCollectorSettings.CollectCollectionPass))
                yield return CollectAsync<T, CollectionPassDto>(response, _collectionPassCollector);
        }

        /// <summary>
        /// Adapter for plain collectors, which take the items only.
        /// </summary>
        private static Task CollectAsync<TData, T>(TData response, IRequestCollector<T> collector) where T : class =>
            CollectAsync<TData, T>(response, collector.Collect);

        /// <summary>
        /// Adapter for the feature collector, which also takes the RPC method name for diagnostics.
        /// </summary>
        private static Task CollectAsync<TData, T>(TData response, IRequestDataCollectorWithDiagnostics<T> collector,
            string rpcMethod) where T : class =>
            CollectAsync<TData, T>(response, items => collector.Collect(items, rpcMethod));

        /// <summary>
        /// A response only feeds a collector if it implements IDataEnumerator for that item type.
        /// Otherwise the flag is a no-op and nothing is logged.
        /// </summary>
        private static Task CollectAsync<TData, T>(TData response, Action<IDataEnumerator<T>> collectFunc) where T : class
        {
            // The is test is false for a null response, so a null response passes every flag
            // without collecting anything and without reaching response.GetType(). If a collector
            // throws, the exception leaves here synchronously while WhenAll is still enumerating
            // the iterator, so it escapes from the public CollectAsync itself rather than faulting
            // the returned task, and collectors for later flags do not run.
            if (response is IDataEnumerator<T> items)
            {
                // Times each collection under a label built from the item and response type names.
                using (StopwatchHelper.Profile($"Collecting items {typeof(T).Name}[] from {response.GetType().Name}"))
                    collectFunc(items);
            }

            // The task is complete whether or not anything was collected; returning a Task lets
            // every result be combined by WhenAll.
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Only marks the collector as disposed so later CollectAsync calls exit early. Calls
        /// already running are not interrupted.
        /// </summary>
        public void Dispose() => _cancellation.Cancel();
    }
}
