/*
 * Builds the views used by player tournament round summaries and related UI from remote resources
 * at paths given by the path resolver. Single-resource builders each wrap one resource or config
 * load and turn a non-completed load into an empty OperationResult. Composite builders run several
 * loads in one CreateAllOrDisposeAsync batch and return an empty result when it is cancelled.
 * Otherwise they wire the loaded parts into the main view through fluent With... calls and add a
 * new avatar view. Main views go through PreloadResourcesAndCreateViewAsync, which preloads the
 * Assets checkpoint, creates the view and applies a matching style config from the tournament
 * info.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.Resources;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.ResourceConfig;
using BB.Features.StyleUi;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.PlayerTournament.Round.Views;
using BB.Utils;
using Core;
using PackageAttributes;
using Monosyne;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal class PlayerTournamentViewsFactory : IPlayerTournamentViewsFactory
    {
        private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IPlayerTournamentInfoProvider _tournamentInfoProvider;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IUiControlSceneMetadataResolver _uiControlSceneMetadataResolver;
        private readonly IStyleUiProcessor _styleUiProcessor;
        private readonly IPreloadResources _preloadResources;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IPlayerTournamentPathResolver _playerTournamentPathResolver;

        public PlayerTournamentViewsFactory(
            IRoundSummaryRewardItemsFactory rewardItemsFactory,
            ICreateResourceCommand createResourceCommand,
            IUserAvatarViewFactory userAvatarViewFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IPlayerTournamentInfoProvider tournamentInfoProvider,
            IAsyncUiFactory asyncUiFactory,
            IUiControlSceneMetadataResolver uiControlSceneMetadataResolver,
            IStyleUiProcessor styleUiProcessor,
            IPreloadResources preloadResources,
            IResourceConfigLoader resourceConfigLoader,
            IPlayerTournamentPathResolver playerTournamentPathResolver)
        {
            _rewardItemsFactory = rewardItemsFactory;
            _createResourceCommand = createResourceCommand;
            _userAvatarViewFactory = userAvatarViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _tournamentInfoProvider = tournamentInfoProvider;
            _asyncUiFactory = asyncUiFactory;
            _uiControlSceneMetadataResolver = uiControlSceneMetadataResolver;
            _styleUiProcessor = styleUiProcessor;
            _preloadResources = preloadResources;
            _resourceConfigLoader = resourceConfigLoader;
            _playerTournamentPathResolver = playerTournamentPathResolver;
        }

        /// <summary>
        /// Returns the loader's task directly; the config is read from the path the resolver gives
        /// for the bingo inflow animation.
        /// </summary>
        public Task<OperationResult<PlayerTournamentBingoInflowAnimationConfig>> GetBingoInflowAnimationConfigAsync(CancellationToken token)
        {
            var configPath = _playerTournamentPathResolver.GetBingoInflowAnimationConfigPath();
            return _resourceConfigLoader.GetConfigAsync<PlayerTournamentBingoInflowAnimationConfig>(
                configPath, token);
        }

        /// <summary>
        /// The item type is mapped to a bingo modifier whose summary icon path is loaded. For
        /// example, TrackerBoxesClassic maps to TournamentsTrackerSecond. A type missing from the
        /// map makes the indexer throw KeyNotFoundException before any load starts.
        /// </summary>
        public async Task<OperationResult<IContentView>> CreateRewardIconViewAsync(
            PlayerTournamentItemType itemType, CancellationToken token)
        {
            var iconPath = _playerTournamentPathResolver.GetModSummaryIconPath(
                TournamentItemTypeBingoModifiersMap[itemType]);
            var iconViewResult = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                iconPath, DownloadSettings.Default, token);
            return iconViewResult.IsCompleted
                ? new OperationResult<IContentView>(iconViewResult.Result)
                : new OperationResult<IContentView>();
        }

        /// <summary>
        /// Passes the loader's result through unchanged, typed as ITournamentCardIconView.
        /// </summary>
        public Task<OperationResult<ITournamentCardIconView>> CreateTournamentCardIconViewAsync(CancellationToken token)
        {
            var path = _playerTournamentPathResolver.GetBingoButtonIconViewPath();
            return _createResourceCommand.ExecuteAsync<ITournamentCardIconView>(path, DownloadSettings.Default, token);
        }

        public async Task<OperationResult<IPlayerTournamentSummaryAnimView>> CreateRoundSummaryAnimationViewAsync(CancellationToken token)
        {
            // Five loads run in one batch; the tuple deconstruction below follows the same order,
            // so both must change together.
            var opResult = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateSummaryAnimationViewAsync(token),
                () => CreateSoundsViewAsync(token),
                () => CreateRewardIconViewAsync(PlayerTournamentItemType.TrackedCredits, token),
                () => CreateRewardIconViewAsync(PlayerTournamentItemType.TrackedCredits, token),
                () => CreatePanelBackgroundViewAsync(token),
                token);

            // Only cancellation is checked here; any other outcome is treated as having a result
            // to deconstruct.
            if (opResult.IsCancelled)
            {
                return new OperationResult<IPlayerTournamentSummaryAnimView>();
            }

            var (tournamentView, soundsView, trackedCreditsRewardView, tournamentRewardView, backgroundView) = opResult.Result;

            // The avatar is sized from the loaded view's UserAvatarSize, so it can only be created
            // after the batch finishes.
            tournamentView
                .WithUserAvatarView(CreateAvatarView(tournamentView.UserAvatarSize))
                .WithPanelRewardView(trackedCreditsRewardView)
                .WithDefaultRewardView(tournamentRewardView)
                .WithPanelBackgroundView(backgroundView)
                .WithSoundsView(soundsView);
            
            return new OperationResult<IPlayerTournamentSummaryAnimView>(tournamentView);
        }

        public async Task<OperationResult<IPlayerTournamentBingoInflowSummaryAnimView>> CreateBingoInflowRoundSummaryAnimationViewAsync(CancellationToken token)
        {
            // The main view is created alone first because it needs the preload step; if that
            // result is cancelled, the batch below is never started.
            var opResult = await PreloadResourcesAndCreateViewAsync<IPlayerTournamentBingoInflowSummaryAnimView>(token);
            if (opResult.IsCancelled)
            {
                return new OperationResult<IPlayerTournamentBingoInflowSummaryAnimView>();
            }

            var tournamentView = opResult.Result;
            
            var opResult2 = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateSoundsViewAsync(token),
                () => CreateRewardIconViewAsync(PlayerTournamentItemType.TrackedCredits, token),
                () => CreateRewardIconViewAsync(PlayerTournamentItemType.TrackedCredits, token),
                () => CreatePanelBackgroundViewAsync(token),
                token);

            // The main view is not part of the second batch, so it is disposed here before
            // returning an empty result on cancellation.
            if (opResult2.IsCancelled)
            {
                tournamentView.Dispose();
                return new OperationResult<IPlayerTournamentBingoInflowSummaryAnimView>();
            }

            var (soundsView, trackedCreditsRewardView, tournamentRewardView, backgroundView) = opResult2.Result;

            tournamentView
                .WithUserAvatarView(CreateAvatarView(tournamentView.UserAvatarSize))
                .WithPanelRewardView(trackedCreditsRewardView, tournamentRewardView)
                .WithPanelBackgroundView(backgroundView)
                .WithSoundsView(soundsView);
            
            return new OperationResult<IPlayerTournamentBingoInflowSummaryAnimView>(tournamentView);
        }
        
        /// <summary>
        /// Requires at least one Credits reward in rankRewards and at least one item in
        /// tournamentRewards; First throws otherwise, before any view is created.
        /// </summary>
        public async Task<OperationResult<ITournamentRewardItemView>> CreateBingoInflowRoundSummaryRewardItemViewAsync(
            IReadOnlyCollection<RewardModel> rankRewards, IReadOnlyCollection<RewardModel> tournamentRewards, CancellationToken token)
        {
            var creditRankReward = rankRewards.First(r => r.Type == RewardType.Credits);
            var tournamentReward = tournamentRewards.First();
            // Both First calls run before this batch, so missing rewards throw before any resource
            // is loaded.
            var opResult = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateSoundsViewAsync(token),
                () => CreateRewardIconViewAsync(PlayerTournamentItemType.TrackedCredits, token),
                () => CreateRewardItemAsync(token),
                token);

            if (opResult.IsCancelled)
            {
                return new OperationResult<ITournamentRewardItemView>();
            }

            var (soundsView, tournamentRewardView, rewardItemView) = opResult.Result;
            
            // The currency view is created synchronously only after the batch succeeds, so a
            // cancelled batch leaves no extra view behind.
            var fromPanelRewardView = _rewardItemsFactory.CreateCurrencyRewardView(creditRankReward.Type, -1);
            
            // The source side shows the credit rank reward's amount and the tournament side shows
            // the amount of the first tournament reward.
            rewardItemView
                .WithSourceReward(fromPanelRewardView, creditRankReward.Amount)
                .WithTournamentReward(tournamentRewardView, tournamentReward.Amount)
                .WithSoundsView(soundsView);
            
            return new OperationResult<ITournamentRewardItemView>(rewardItemView);
        }
        
        private Task<OperationResult<ITournamentRewardItemView>> CreateRewardItemAsync(CancellationToken token)
        {
            return PreloadResourcesAndCreateViewAsync<ITournamentRewardItemView>(token);
        }

        private Task<OperationResult<IPlayerTournamentSummaryAnimView>> CreateSummaryAnimationViewAsync(
            CancellationToken token)
        {
            return PreloadResourcesAndCreateViewAsync<IPlayerTournamentSummaryAnimView>(token);
        }

        /// <summary>
        /// T is constrained to IContentView so the created view can be disposed and passed to the
        /// style processor.
        /// </summary>
        private async Task<OperationResult<T>> PreloadResourcesAndCreateViewAsync<T>(CancellationToken token)
            where T : IContentView
        {
            // If preloading fails, the view is never created and an empty result is returned.
            var isPreloaded = await _preloadResources.PreloadResourcesForCheckpointAsync(Checkpoints.Assets, token);
            if (!isPreloaded)
            {
                return new OperationResult<T>();
            }

            var opResult = await _asyncUiFactory.CreateAsync<T>(true, token);
            if (opResult.IsCompleted)
            {
                // A view finished after cancellation is disposed here, since the caller receives
                // an empty result and holds no reference to it.
                if (token.IsCancellationRequested)
                {
                    opResult.Result.Dispose();
                    return new OperationResult<T>();
                }
                
                var styleConfigs = _tournamentInfoProvider.InfoModel.StyleConfigs;
                // Styling is optional. The scene path registered for T is compared with each
                // config's ResourcePath, and the first match is applied. With no configs or no
                // match, the view is returned unstyled, and the return value of TryStylizeView is
                // ignored.
                if (!styleConfigs.IsNullOrEmpty())
                {
                    var scenePath = _uiControlSceneMetadataResolver.Resolve(typeof(T)).Path;
                    var styleConfig = styleConfigs.FirstOrDefault(c => c.ResourcePath == scenePath);
                    if (styleConfig != null)
                    {
                        _styleUiProcessor.TryStylizeView(opResult.Result, styleConfig);
                    }
                }
            }

            // A non-completed result from the UI factory is passed through unchanged.
            return opResult;
        }

        private async Task<OperationResult<IContentView>> CreatePanelBackgroundViewAsync(CancellationToken token)
        {
            var backgroundPath = _playerTournamentPathResolver.GetPanelBackgroundViewPath();
            var backgroundViewResult = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                backgroundPath, DownloadSettings.Default, token);
            return backgroundViewResult.IsCompleted
                ? new OperationResult<IContentView>(backgroundViewResult.Result)
                : new OperationResult<IContentView>();
        }

        private Task<OperationResult<ITournamentSoundsView>> CreateSoundsViewAsync(CancellationToken token)
        {
            var soundsPath = _playerTournamentPathResolver.GetSoundsViewPath();
            return _createResourceCommand.ExecuteAsync<ITournamentSoundsView>(
                soundsPath, DownloadSettings.Default, token);
        }

        /// <summary>
        /// Each call builds a new avatar view of the given size with a new view model from the
        /// model factory.
        /// </summary>
        private IContentView CreateAvatarView(Size size)
        {
            var avatarView = _userAvatarViewFactory.Create(size);
            avatarView.ViewModel = _userAvatarViewModelFactory.Create();
            return avatarView;
        }

        /// <summary>
        /// Used only by CreateRewardIconViewAsync; it covers five item types, and any other type
        /// throws when looked up.
        /// </summary>
        private static readonly Dictionary<PlayerTournamentItemType, BingoModifiers> TournamentItemTypeBingoModifiersMap = new Dictionary<PlayerTournamentItemType, BingoModifiers>
        {
            { PlayerTournamentItemType.None, BingoModifiers.None },
            { PlayerTournamentItemType.TrackedCredits, BingoModifiers.TournamentsTrackerFirst },
            { PlayerTournamentItemType.TrackerBoxesClassic, BingoModifiers.TournamentsTrackerSecond },
            { PlayerTournamentItemType.TrackerBoxesTradition, BingoModifiers.TournamentsTrackerThird },
            { PlayerTournamentItemType.TrackerBoxesAdventure, BingoModifiers.TournamentsTrackerFourth }
        };
    }
}
