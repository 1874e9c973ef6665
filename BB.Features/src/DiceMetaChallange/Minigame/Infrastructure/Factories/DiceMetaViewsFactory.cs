/*
 * Builds the views of the dice meta minigame by downloading resources through the
 * resource-creation command, taking each path from the path resolver and using the default
 * download settings for every download. Most methods only forward the command's OperationResult,
 * so cancellation reaches the caller unchanged. The minigame view first loads an animation config
 * and applies a duration from it once the view exists. The multi-view methods start several
 * identical downloads at once and combine them through the transactions facade. The tutorial popup
 * is created together with a separately built video player, which is configured and attached to
 * the popup before it is returned.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Tutorial;
using BB.Features.DiceMetaChallange.Minigame.TierRewards;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Settings;
using BB.Features.Video.Player;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Remote = BB.Features.Resources.Remote;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    internal class DiceMetaViewsFactory : IDiceMetaViewsFactory
    {
        /// <summary>
        /// Injected dependencies shared by every create method; the factory keeps no other state,
        /// so no call depends on an earlier one.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDiceMetaPathResolver _dicesPathResolver;
        private readonly SoundSettings _soundSettings;
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICreateVideoPlayerCommand _createVideoPlayerCommand;

        public DiceMetaViewsFactory(ICreateResourceCommand createResourceCommand, IDiceMetaPathResolver dicesPathResolver,
            SoundSettings soundSettings, IGameInstrumentationFacade gameInstrumentationFacade, IResourceConfigLoader resourceConfigLoader,
            ICreateVideoPlayerCommand createVideoPlayerCommand)
        {
            _createResourceCommand = createResourceCommand;
            _dicesPathResolver = dicesPathResolver;
            _soundSettings = soundSettings;
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _resourceConfigLoader = resourceConfigLoader;
            _createVideoPlayerCommand = createVideoPlayerCommand;
        }

        /// <summary>
        /// Downloads the big dice points icon and returns it typed as IContentView rather than as
        /// the concrete content view type.
        /// </summary>
        public async Task<OperationResult<IContentView>> CreateDicePointsRewardViewAsync(CancellationToken cancellationToken)
        {
            var contentOperation = await _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetDicePointsBigIconPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);

            // The result is rebuilt because a generic OperationResult of the concrete view type is
            // not convertible to one of IContentView. A cancelled download becomes an empty
            // result, and any other outcome is wrapped around contentOperation.Result.
            return contentOperation.IsCancelled ? new OperationResult<IContentView>() : new OperationResult<IContentView>(contentOperation.Result);
        }

        /// <summary>
        /// Returns the command's task as is, with no await, so whatever the command reports for
        /// this path goes to the caller unchanged; the other single-resource methods below follow
        /// the same pattern with their own path and view type.
        /// </summary>
        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateBigWinTileViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetMiniGameBigWinTileViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateRewardBackgroundViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetMiniGameRewardBackgroundPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateExtraDiceIconViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetExtraDiceIconPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateDicePointsIconViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetDicePointsIconPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// The type argument decides what the command returns, here the pin through its IPinView
        /// interface, from the resolver's pin path.
        /// </summary>
        public Task<OperationResult<IPinView>> CreatePinViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IPinView>(
                _dicesPathResolver.GetMiniGamePinPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public async Task<OperationResult<IDiceMetaMiniGameView>> CreateMinigameViewAsync(CancellationToken cancellationToken)
        {
            // The config is loaded before the view download starts, and the two steps run one
            // after the other, so a cancelled config load means the view is never requested.
            var configOperation = await GetAnimationConfigAsync(cancellationToken);
            if (configOperation.IsCancelled)
            {
                // An empty result stands for cancellation and gives the caller no view.
                return new OperationResult<IDiceMetaMiniGameView>();
            }

            var createViewOperation = await _createResourceCommand.ExecuteAsync<IDiceMetaMiniGameView>(
                _dicesPathResolver.GetMinigameViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);

            // The config is applied only when the download completed, because otherwise there is
            // no view to configure.
            if (createViewOperation.IsCompleted)
            {
                var view = createViewOperation.Result;
                var config = configOperation.Result;
                // The tier progress component gets its animation duration from the config's
                // progressAnimDurationMs value before the caller receives the view.
                view.TierProgressComponent.SetAnimationDuration(config.progressAnimDurationMs);
            }

            // The original operation is returned, so a view that did not complete is passed back
            // with its own status.
            return createViewOperation;
        }

        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateSoundsSceneViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetSoundsScenePath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Creates count throwing-dice views from the same path and returns them as one array
        /// result. A count of 0 gives an empty task array, and a negative count makes
        /// Enumerable.Range throw.
        /// </summary>
        public Task<OperationResult<IThrowingDiceView[]>> CreateThrowingDiceViewsAsync(int count, CancellationToken cancellationToken)
        {
            // The lambda calls the private single-view overload further down, which takes only a
            // token; this is not a recursive call. ToArray runs the Select at once, so all
            // downloads start together; for count = 3, three downloads of the throwing-dice path
            // are in flight before the facade is called.
            var tasks = Enumerable
                .Range(0, count)
                .Select(_ => CreateThrowingDiceViewsAsync(cancellationToken))
                .ToArray();

            // The started tasks are wrapped as functions and passed with the token to the
            // transactions facade, which produces the single array result.
            return TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, TransactionFacadeHelper.WrapTasksWithFunc(tasks));
        }

        public Task<OperationResult<IThrowingExtraDiceView>> CreateThrowingExtraDiceViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IThrowingExtraDiceView>(
                _dicesPathResolver.GetExtraThrowingDicePath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Same pattern as the throwing dice above: count indicator downloads start together
        /// through the private single-indicator method and are combined into one array result by
        /// the transactions facade.
        /// </summary>
        public Task<OperationResult<IDiceIndicatorView[]>> CreateDiceIndicatorViewsAsync(int count, CancellationToken cancellationToken)
        {
            var tasks = Enumerable
                .Range(0, count)
                .Select(_ => CreateDiceIndicatorViewAsync(cancellationToken))
                .ToArray();

            return TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, TransactionFacadeHelper.WrapTasksWithFunc(tasks));
        }

        public Task<OperationResult<IRewardArrowIconView>> CreateForwardArrowIconAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IRewardArrowIconView>(
                _dicesPathResolver.GetForwardArrowIconViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IRewardArrowText>> CreateForwardArrowTextAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IRewardArrowText>(
                _dicesPathResolver.GetForwardArrowTextViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IRewardArrowIconView>> CreateBackwardArrowIconAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IRewardArrowIconView>(
                _dicesPathResolver.GetBackwardArrowIconViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IRewardArrowText>> CreateBackwardArrowTextAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IRewardArrowText>(
                _dicesPathResolver.GetBackwardArrowTextViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateRewardMediumIconAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                _dicesPathResolver.GetRewardMediumIconPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<Resources.Remote.RemoteResourceContentView>> CreateSpecialBoxIconAsync(CancellationToken cancellationToken)
        {
            var path = _dicesPathResolver.GetSpecialBoxPath();
            return _createResourceCommand.ExecuteAsync<Resources.Remote.RemoteResourceContentView>(
                path,
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<ISpecialBoxAnimView>> CreateSpecialBoxAnimAsync(CancellationToken cancellationToken)
        {
            var path = _dicesPathResolver.GetSpecialBoxAnimPath();
            return _createResourceCommand.ExecuteAsync<ISpecialBoxAnimView>(
                path,
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IAnimReward>> CreateRewardMediumAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IAnimReward>(
                _dicesPathResolver.GetRewardMediumPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IAnimReward>> CreateRewardSmallAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IAnimReward>(
                _dicesPathResolver.GetRewardSmallPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IAnimReward>> CreateRewardBigAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IAnimReward>(
                _dicesPathResolver.GetRewardBigPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Builds the tutorial popup with a working video player attached, so the caller receives
        /// one ready view.
        /// </summary>
        public async Task<OperationResult<ITutorialPopup>> CreateTutorialViewAsync(CancellationToken cancellationToken)
        {
            // Popup and video player are given to the facade as factory lambdas sharing one token,
            // and the result holds both as a tuple.
            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateTutorialPopupViewAsync(cancellationToken),
                () => CreateVideoPlayerViewAsync(cancellationToken), cancellationToken);

            // On cancellation only an empty result is returned, and no half-built popup reaches
            // the caller.
            if (operation.IsCancelled)
            {
                return new OperationResult<ITutorialPopup>();
            }

            var (tutorial, video) = operation.Result;
            // The video player is attached only after both parts exist, so the popup never holds a
            // player that was not created.
            tutorial.SetVideoPlayerView(video);

            return new OperationResult<ITutorialPopup>(tutorial);
        }

        public Task<OperationResult<ITierRewardsPopup>> CreateRewardsMapViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<ITierRewardsPopup>(
                _dicesPathResolver.GetRewardsMapViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<ITileAnimView>> CreateTileAnimAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<ITileAnimView>(
                _dicesPathResolver.GetTileAnimPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IModAnimView>> CreateBigWinAnimAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IModAnimView>(
                _dicesPathResolver.GetBigWinAnimPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IDiceJackpotWinAnimView>> CreateJackpotWinAnimViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IDiceJackpotWinAnimView>(
                _dicesPathResolver.GetBigWinAnimPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        public Task<OperationResult<IJackpotDiceSignView>> CreateJackpotDiceSignAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IJackpotDiceSignView>(
                _dicesPathResolver.GetJackpotDiceSignPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Downloads one dice indicator view; CreateDiceIndicatorViewsAsync calls it once per
        /// requested indicator.
        /// </summary>
        private Task<OperationResult<IDiceIndicatorView>> CreateDiceIndicatorViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IDiceIndicatorView>(
                _dicesPathResolver.GetDiceIndicatorViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Downloads one throwing-dice view; the public overload with a count calls it once per
        /// die.
        /// </summary>
        private Task<OperationResult<IThrowingDiceView>> CreateThrowingDiceViewsAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IThrowingDiceView>(
                _dicesPathResolver.GetThrowingDicePath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        private Task<OperationResult<ITutorialPopup>> CreateTutorialPopupViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<ITutorialPopup>(
                _dicesPathResolver.GetTutorialViewPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Creates a Bink video player and sets it up for the tutorial video.
        /// </summary>
        private async Task<OperationResult<IVideoPlayerView>> CreateVideoPlayerViewAsync(CancellationToken cancellationToken)
        {
            var createVideoPlayerResult = await _createVideoPlayerCommand.ExecuteAsync(VideoPlayerType.Bink, cancellationToken);
            // A cancelled creation is returned at once, before Result is read, so no player is
            // configured.
            if (createVideoPlayerResult.IsCancelled)
            {
                return createVideoPlayerResult;
            }

            var videoPlayer = createVideoPlayerResult.Result;
            // The player is muted exactly when sound is disabled in the sound settings at creation
            // time; a later change to the setting does not reach an existing player.
            videoPlayer.Mute = _soundSettings.SoundEnabled == false;
            // The video source is the resolver's tutorial video path.
            videoPlayer.Url = _dicesPathResolver.GetTutorialVideoViewPath();

            // The player was changed in place, so the same result object now carries the
            // configured player.
            return createVideoPlayerResult;
        }

        public Task<OperationResult<IOutOfDiceTooltip>> CreateOutOfDiceTooltipAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IOutOfDiceTooltip>(_dicesPathResolver.GetOutOfDiceTooltipPath(),
                Remote.Models.DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Loads the DiceMetaAnimationConfig from the resolver's config path through the resource
        /// config loader; only CreateMinigameViewAsync uses it.
        /// </summary>
        private Task<OperationResult<DiceMetaAnimationConfig>> GetAnimationConfigAsync(CancellationToken token)
        {
            var resourceUrl = _dicesPathResolver.GetConfigPath();
            return _resourceConfigLoader.GetConfigAsync<DiceMetaAnimationConfig>(resourceUrl, token);
        }
    }
}
