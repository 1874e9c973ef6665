/*
 * Creates the pick-pack views for a given theme. Each method asks the path resolver for the
 * theme's asset path and then loads that path. Most views go through the create-resource command
 * with default download settings and the caller's token, and AsInterfaceAsync retypes the result
 * to the requested interface. Load outcomes come back as IOperationResult, so callers inspect the
 * result instead of catching errors, except for exceptions the command itself throws. The benefit
 * badge alone has a fallback view. The three stage views are built synchronously through the UI
 * factory, and the UI config comes from the resource config loader.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PickPack.Album;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Cards;
using BB.Features.PickPack.Views.Packs;
using BB.Features.PickPack.Views.Popups;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.ResourceConfig;
using BB.Utils;
using Core;
using Monosyne.Dev;

namespace BB.Features.PickPack.Factories
{
    internal class PickPackViewsFactory : IPickPackViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IPickPackPathResolver _pathResolver;

        public PickPackViewsFactory(
            IPickPackPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            IUiFactory uiFactory,
            IResourceConfigLoader resourceConfigLoader)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _resourceConfigLoader = resourceConfigLoader;
        }

        /// <summary>
        /// When no config is available at the theme's config path, the loader falls back to
        /// UiConfig.Default.
        /// </summary>
        public async Task<UiConfig> LoadConfigAsync(string themeName, CancellationToken token)
        {
            string configPath = _pathResolver.ResolveMinigameConfigPath(themeName);
            return await _resourceConfigLoader.GetConfigOrDefaultAsync(configPath, UiConfig.Default, token);
        }

        public Task<IOperationResult<IRecompletePopupView>> CreateRecompletePopupViewAsync(
            string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveRecompletePopupViewPath(themeName);
            // AsInterfaceAsync converts the command's result into one typed as the interface.
            // Every asynchronous view method below repeats this pattern with its own resolver
            // path.
            return _createResourceCommand.ExecuteAsync<IRecompletePopupView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IRecompletePopupView>();
        }

        public Task<IOperationResult<IStageCompletePopupView>> CreateStageCompletePopupViewAsync(string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveStageCompletePopupViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IStageCompletePopupView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IStageCompletePopupView>();
        }
        
        public Task<IOperationResult<IAlbumCompletePopupView>> CreateAlbumCompletePopupViewAsync(string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveAlbumCompletePopupViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IAlbumCompletePopupView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IAlbumCompletePopupView>();
        }

        /// <summary>
        /// Conversion and regular rarity animations share the IRarityFlyAnimView interface but come
        /// from different resolver paths.
        /// </summary>
        public Task<IOperationResult<IRarityFlyAnimView>> CreateConversionRarityFlyAnimViewAsync(string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveConversionRarityFlyAnimViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IRarityFlyAnimView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IRarityFlyAnimView>();
        }
        
        public Task<IOperationResult<IRarityFlyAnimView>> CreateRarityFlyAnimViewAsync(string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveRarityFlyAnimViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IRarityFlyAnimView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IRarityFlyAnimView>();
        }
        
        /// <summary>
        /// The pack id is part of the path, so each pack can have its own revealing asset within a
        /// theme.
        /// </summary>
        public Task<IOperationResult<IRevealingPackView>> CreateRevealingPackViewAsync(int packId,
            string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveRevealingPackViewPath(packId, themeName);
            return _createResourceCommand.ExecuteAsync<IRevealingPackView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IRevealingPackView>();
        }

        public Task<IOperationResult<IRewardFlyAnimView>> CreateRewardFlyAnimViewAsync(string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveRewardFlyAnimViewPath(themeName);
            return _createResourceCommand
                .ExecuteAsync<IRewardFlyAnimView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IRewardFlyAnimView>();
        }

        /// <summary>
        /// The icon path is keyed by both sticker id and theme, unlike the card and album sticker
        /// views, which are keyed by stage.
        /// </summary>
        public Task<IOperationResult<IStickerIconView>> CreateStickerIconViewAsync(int stickerId, string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveStickerIconViewPath(stickerId, themeName);
            return _createResourceCommand.ExecuteAsync<IStickerIconView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IStickerIconView>();
        }

        public Task<IOperationResult<IMinigameView>> CreateMinigameViewAsync(string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveMinigameViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IMinigameView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IMinigameView>();
        }
        
        public Task<IOperationResult<IStageIndicatorView>> CreateStageIndicatorViewAsync(string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveStageIndicatorViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IStageIndicatorView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IStageIndicatorView>();
        }

        public Task<IOperationResult<IRewardCardView>> CreateRewardCardViewAsync(string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveRewardCardViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IRewardCardView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IRewardCardView>();
        }

        /// <summary>
        /// Uses ResolveStickerViewPath, the same path CreateAlbumStickerViewAsync uses for a stage.
        /// Both interfaces are therefore loaded from one stage-level asset, and the individual
        /// sticker is not part of the path.
        /// </summary>
        public Task<IOperationResult<IStickerCardView>> CreateStickerCardViewAsync(int stageId, string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveStickerViewPath(stageId, themeName);
            return _createResourceCommand
                .ExecuteAsync<IStickerCardView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IStickerCardView>();
        }

        public Task<IOperationResult<IJokerCardView>> CreateJokerCardViewAsync(string themeName, CancellationToken token)
        {
            string path = _pathResolver.ResolveJokerCardViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IJokerCardView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IJokerCardView>();
        }

        /// <summary>
        /// Shares its path with CreateStickerCardViewAsync, so changing that resolver method
        /// changes both views.
        /// </summary>
        public Task<IOperationResult<IAlbumStickerView>> CreateAlbumStickerViewAsync(int stageId, string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveStickerViewPath(stageId, themeName);
            return _createResourceCommand.ExecuteAsync<IAlbumStickerView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IAlbumStickerView>();
        }

        public Task<IOperationResult<IStageRewardView>> CreateStageRewardsViewAsync(string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolveStageRewardsViewPath(themeName);
            return _createResourceCommand.ExecuteAsync<IStageRewardView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IStageRewardView>();
        }

        /// <summary>
        /// Pack id and theme select the path, as in CreateRevealingPackViewAsync, but through a
        /// different resolver method.
        /// </summary>
        public Task<IOperationResult<IPackView>> CreatePackViewAsync(int packId, string themeName,
            CancellationToken token)
        {
            string path = _pathResolver.ResolvePackViewPath(packId, themeName);
            return _createResourceCommand
                .ExecuteAsync<IPackView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IPackView>();
        }

        /// <summary>
        /// Path resolution happens inside the lambda, so a ContentException thrown while resolving
        /// or loading yields a BenefitBadgeNullView. A failure reported through the operation
        /// result is passed back unchanged.
        /// </summary>
        public async Task<IOperationResult<IBenefitBadgeView>> CreateBenefitBadgeViewAsync(int templateId,
            string themeName, CancellationToken token)
        {
            return await ExecuteOrDefaultAsync<ContentSystem.ContentException, IBenefitBadgeView>(() =>
            {
                string path = _pathResolver.ResolveBenefitBadgeViewPath(templateId, themeName);
                return _createResourceCommand
                    .ExecuteAsync<IBenefitBadgeView>(path, DownloadSettings.Default, token)
                    .AsInterfaceAsync<IBenefitBadgeView>();
            }, new BenefitBadgeNullView());
        }

        /// <summary>
        /// Unlike the other views this is synchronous. The path goes straight to the UI factory
        /// with a true flag, and no token or operation result is involved.
        /// </summary>
        public TopStageView CreateTopStageView(string themeName)
        {
            string path = _pathResolver.ResolveTopStageViewPath(themeName);
            return _uiFactory.Create<TopStageView>(path, true);
        }

        public MiddleStageView CreateMiddleStageView(string themeName)
        {
            string path = _pathResolver.ResolveMiddleStageViewPath(themeName);
            return _uiFactory.Create<MiddleStageView>(path, true);
        }

        public BottomStageView CreateBottomStageView(string themeName)
        {
            string path = _pathResolver.ResolveBottomStageViewPath(themeName);
            return _uiFactory.Create<BottomStageView>(path, true);
        }

        /// <summary>
        /// Catches only TException, logs it as a warning, and returns a result wrapping
        /// defaultValue. Any other exception reaches the caller, including cancellation unless it
        /// derives from TException.
        /// </summary>
        private static async Task<IOperationResult<TView>> ExecuteOrDefaultAsync<TException, TView>(
            Func<Task<IOperationResult<TView>>> func,
            TView defaultValue) where TException : Exception where TView : IContentView
        {
            try
            {
                return await func();
            }
            catch (TException e)
            {
                Log.Warning(e);
            }

            return new OperationResult<TView>(defaultValue);
        }
    }
}
