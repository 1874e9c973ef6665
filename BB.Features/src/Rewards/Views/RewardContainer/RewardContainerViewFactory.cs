/*
 * Builds the view that shows a reward container, picking the view class and resource path from the
 * container type in the options and from the destination where the reward appears.
 * CreateRewardContainer checks the ids each type needs and then hands off to one per-type method
 * that switches on the destination. Each branch calls a small helper that builds the view with the
 * shared game, loader and size and then calls Configure with the options. A destination that a
 * type does not support gets a placeholder view and an error report rather than an exception.
 * Unknown types, and custom assets with no asset name, fall back to an album chest view.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Albums.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Rewards.Views.RewardContainer.AlbumChest;
using BB.Features.Rewards.Views.RewardContainer.ChefChest;
using BB.Features.Rewards.Views.RewardContainer.CustomAsset;
using BB.Features.Rewards.Views.RewardContainer.MissingSticker;
using BB.Features.Rewards.Views.RewardContainer.StagedChest;
using Monosyne;
using Packages;

namespace BB.Features.Rewards.Views.RewardContainer
{
    /// <summary>
    /// Every field is readonly and set once by the constructor, and each call builds a new view, so
    /// one instance can serve any number of requests.
    /// </summary>
    internal class RewardContainerViewFactory : IRewardContainerViewFactory
    {
        private readonly Game _game;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IStagedChestPathResolver _stagedChestPathResolver;
        /// <summary>
        /// Passed to every view this class builds with new, so that view can fetch its remote
        /// resource; album chest views come from _uiFactory and are not given it here.
        /// </summary>
        private readonly IRemoteResourceLoader _loader;
        private readonly IUiFactory _uiFactory;
        private readonly IErrorHandler _errorHandler;

        public RewardContainerViewFactory(IUiFactory uiFactory, Game game,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IStagedChestPathResolver stagedChestPathResolver,
            IRemoteResourceLoader loader,
            IErrorHandler errorHandler)
        {
            _uiFactory = uiFactory;
            _game = game;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _stagedChestPathResolver = stagedChestPathResolver;
            _loader = loader;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Size defaults to default(Size) and goes to every view except album chests. Null options
        /// are replaced by a new instance so that the switch can read Type.
        /// </summary>
        public IContentView CreateRewardContainer(RewardContainerOptions options, RewardDestination rewardDestination, Size size = default)
        {
            if (options == null)
                options = new RewardContainerOptions();

            switch (options.Type)
            {
                case RewardContainerType.MissingSticker:
                    // An album id of zero counts as not set and throws before any album path
                    // resolver is called with it.
                    if (options.AlbumId == 0)
                    {
                        throw new ArgumentException("RewardContainer: album_id is not defined");
                    }

                    return CreateMissingStickerView(options, rewardDestination, size);

                case RewardContainerType.ChefChest:
                    // Same rule for chefs: a ChefId of 0 throws ArgumentException before any chef
                    // path is resolved.
                    if (options.ChefId == 0)
                    {
                        throw new ArgumentException("RewardContainer: restaurant_id is not defined");
                    }

                    // Chef reward UI and asset may be different for each destination
                    return CreateChefChestView(options, rewardDestination, size);

                // No id check here, because staged chest paths take no id; the chest variant comes
                // from StagedChestTypeId once the view has loaded.
                case RewardContainerType.StagedChest:
                    // Staged chest may be rendered in different UI for different destination
                    return CreateStagedChestView(options, rewardDestination, size);

                case RewardContainerType.CustomAsset:
                    // A null or empty Asset leaves the switch through break, so the request falls
                    // through to the album chest default below instead of building a custom view
                    // with no asset.
                    if(!string.IsNullOrEmpty(options.Asset))
                        return CreateCustomAssetView(options, rewardDestination, size);
                    break;
            }

            // Give album chest view by default
            return CreateAlbumChestView(options, rewardDestination);
        }

        /// <summary>
        /// Album chests pick a view interface for each destination, and this method takes no size
        /// argument. The default branch gives the detail view, so every destination gets a view,
        /// including destinations that the other types reject.
        /// </summary>
        private IContentView CreateAlbumChestView(RewardContainerOptions options, RewardDestination rewardDestination)
        {
            switch (rewardDestination)
            {
                case RewardDestination.PersonalProgressive:
                case RewardDestination.MagicWheel:
                case RewardDestination.DaubOMeterSummary:
                case RewardDestination.RoundSummary:
                case RewardDestination.BingoRoomModuleRegular:
                case RewardDestination.LastRoundResult:
                    return CreateAndConfigureAlbumChestView<ISimpleAlbumChestView>(options, rewardDestination);

                case RewardDestination.BingoRoomModuleDescribed:
                    return CreateAndConfigureAlbumChestView<IAlbumChestRoomModuleDescridedView>(options, rewardDestination);

                case RewardDestination.RoomBadge:
                    return CreateAndConfigureAlbumChestView<IBffAlbumChestView>(options, rewardDestination);
                
                case RewardDestination.QuestV2:
                    return CreateAndConfigureAlbumChestView<IAlbumChestQuestViewV2>(options, rewardDestination);

                default:
                    return CreateAndConfigureAlbumChestView<IAlbumChestDetailView>(options, rewardDestination);
            }
        }

        /// <summary>
        /// Only some destinations are supported. Round summary and last round result reuse the
        /// simple album chest view with these options. Any other destination gets a placeholder and
        /// an error report.
        /// </summary>
        private IContentView CreateMissingStickerView(RewardContainerOptions options, RewardDestination rewardDestination, Size size)
        {
            switch (rewardDestination)
            {
                case RewardDestination.QuestV2:
                    return CreateAndConfigureMissingStickerQuestView(options, size);

                case RewardDestination.RoomBadge:
                    return CreateAndConfigureMissingStickerBffView(options, size);

                case RewardDestination.RoundSummary:
                case RewardDestination.LastRoundResult:
                    return CreateAndConfigureAlbumChestView<ISimpleAlbumChestView>(options, rewardDestination);

                // The described room module uses the same view class as the quest branch but gets
                // its own path from GetMissingStickerRoomModuleDescribedPath.
                case RewardDestination.BingoRoomModuleDescribed:
                    return CreateAndConfigureMissingStickerRoomModuleDescribedView(options, size);
                
                default:
                    return CreateDummyViewAndReport(options.Type, rewardDestination);
            }
        }

        /// <summary>
        /// Every supported destination builds the same ChefChestView, and only the chef resolver
        /// method that gives the path differs, keyed by ChefId. For example, MetaChallenge and
        /// LastRoundResult both use GetChefChestRegularPath(options.ChefId).
        /// </summary>
        private IContentView CreateChefChestView(RewardContainerOptions options, RewardDestination rewardDestination, Size size)
        {
            switch (rewardDestination)
            {
                case RewardDestination.QuestV2:
                    return CreateAndConfigureChefChestView(options, size,
                        _chefResourcesPathResolver.GetChefChestQuestPath(options.ChefId));

                case RewardDestination.RoomBadge:
                    return CreateAndConfigureChefChestView(options, size,
                        _chefResourcesPathResolver.GetChefChestBffPath(options.ChefId));

                case RewardDestination.PersonalProgressive:
                case RewardDestination.RoundSummary:
                case RewardDestination.BingoRoomModuleRegular:
                case RewardDestination.MetaChallenge:
                case RewardDestination.LastRoundResult:
                    return CreateAndConfigureChefChestView(options, size,
                        _chefResourcesPathResolver.GetChefChestRegularPath(options.ChefId));

                case RewardDestination.BingoRoomModuleDescribed:
                    return CreateAndConfigureChefChestView(options, size,
                        _chefResourcesPathResolver.GetChefChestRoomModuleDescribedPath(options.ChefId));

                default:
                    return CreateDummyViewAndReport(options.Type, rewardDestination);
            }
        }

        /// <summary>
        /// Staged chest views differ only in their scene path, and some destinations share one. For
        /// example, DiceTierRewardsMap and DiceTierBar both load dice_tier_bar.object through
        /// GetDiceDefaultStagedChestRoomModuleDescribedPath.
        /// </summary>
        private IContentView CreateStagedChestView(RewardContainerOptions options, RewardDestination rewardDestination, Size size)
        {
            switch (rewardDestination)
            {
                case RewardDestination.RoundSummary:
                case RewardDestination.BingoRoomModuleRegular:
                case RewardDestination.BingoRoomModuleDescribed:
                case RewardDestination.MetaChallenge:
                    return CreateAndConfigureStagedChestView(options, size,
                        _stagedChestPathResolver.GetStagedChestRoomModuleDescribedPath());

                case RewardDestination.PlayerTournamentDefault:
                case RewardDestination.PlayerTournamentExtended:
                    return CreateAndConfigureStagedChestView(options, size,
                        _stagedChestPathResolver.GetSmallStagedChestRoomModuleDescribedPath());
                
                case RewardDestination.DiceTierSummary:
                    return CreateAndConfigureStagedChestView(options, size,
                        _stagedChestPathResolver.GetDiceWinPopupStagedChestRoomModuleDescribedPath());
                
                case RewardDestination.DiceTierRewardsMap:
                case RewardDestination.DiceTierBar:
                    return CreateAndConfigureStagedChestView(options, size,
                        _stagedChestPathResolver.GetDiceDefaultStagedChestRoomModuleDescribedPath());
                
                case RewardDestination.ScratchCardsSummary:
                    return CreateAndConfigureStagedChestView(options, size,
                        _stagedChestPathResolver.GetBigStagedChestRoomModuleDescribedPath());

                case RewardDestination.LastRoundResult:
                    return CreateAndConfigureStagedChestView(options, size,
                        _stagedChestPathResolver.GetLastRoundResultStagedChestPath());

                default:
                    return CreateDummyViewAndReport(options.Type, rewardDestination);
            }
        }

        /// <summary>
        /// The scene name picks a variant inside the custom asset package, and other destinations
        /// use the overload with no scene. For example, DiceTierSummary resolves
        /// PackageList.GetRewardContainerCustomAssetFullPath(options.Asset, "big_scene").
        /// </summary>
        private IContentView CreateCustomAssetView(RewardContainerOptions options, RewardDestination rewardDestination, Size size)
        {
            switch (rewardDestination)
            {
                case RewardDestination.DiceTierRewardsMap:
                    return CreateAndConfigureCustomAssetView(options, size, "long_scene");
                
                case RewardDestination.DiceTierBar:
                    return CreateAndConfigureCustomAssetView(options, size, "scene");
                
                case RewardDestination.DiceTierSummary:
                    return CreateAndConfigureCustomAssetView(options, size, "big_scene");
                
                default:
                    return CreateAndConfigureCustomAssetView(options, size);
            }
        }

        /// <summary>
        /// Album chest views come from _uiFactory as type T rather than from new. They are
        /// configured with both the options and the destination, because one view interface can
        /// serve several destinations.
        /// </summary>
        private T CreateAndConfigureAlbumChestView<T>(RewardContainerOptions options, RewardDestination rewardDestination)
            where T : IAlbumChestView
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            var view = _uiFactory.Create<T>(true);
            view.Configure(options, rewardDestination);
            return view;
        }

        /// <summary>
        /// Returns a DummyRewardView instead of throwing, so the caller always gets a view to
        /// place. The message names both the type and the destination; a chef chest asked for on
        /// MagicWheel reports "assetType=ChefChest: MagicWheel".
        /// </summary>
        private IContentView CreateDummyViewAndReport(RewardContainerType assetType, RewardDestination rewardDestination) {
            var message = $"Unsupported destination for reward container with assetType={assetType}: {rewardDestination}";
                    
            _errorHandler.Handle(new ReportableError(16100, message, null));
            return new DummyRewardView(_game);
        }

        /// <summary>
        /// The quest and described room module helpers both build MissingStickerQuestView and
        /// differ only in which album resolver method gives the path.
        /// </summary>
        private IContentView CreateAndConfigureMissingStickerQuestView(RewardContainerOptions options, Size size)
        {
            var path = _albumResourcesPathResolver.GetMissingStickerQuestPath(options.AlbumId);
            var view = new MissingStickerQuestView(_game, _loader, size, path);
            view.Configure(options);
            return view;
        }

        private IContentView CreateAndConfigureMissingStickerRoomModuleDescribedView(RewardContainerOptions options, Size size)
        {
            var path = _albumResourcesPathResolver.GetMissingStickerRoomModuleDescribedPath(options.AlbumId);
            var view = new MissingStickerQuestView(_game, _loader, size, path);
            view.Configure(options);
            return view;
        }
        
        /// <summary>
        /// The room badge destination gets its own view class, MissingStickerBffView, with a path
        /// from GetMissingStickerBffPath.
        /// </summary>
        private IContentView CreateAndConfigureMissingStickerBffView(RewardContainerOptions options, Size size)
        {
            var path = _albumResourcesPathResolver.GetMissingStickerBffPath(options.AlbumId);
            var view = new MissingStickerBffView(_game, _loader, size, path);
            view.Configure(options);
            return view;
        }
        
        /// <summary>
        /// Chef and staged chest helpers take a path the caller has already resolved, so the
        /// per-destination switch picks the asset and these helpers only build and configure the
        /// view.
        /// </summary>
        private IContentView CreateAndConfigureChefChestView(RewardContainerOptions options, Size size, string resourcePath)
        {
            var view = new ChefChestView(_game, _loader, size, resourcePath);
            view.Configure(options);
            return view;
        }
        
        private IContentView CreateAndConfigureStagedChestView(RewardContainerOptions options, Size size, string resourcePath)
        {
            var view = new StagedChestView(_game, _loader, size, resourcePath);
            view.Configure(options);
            return view;
        }

        /// <summary>
        /// With no scene, the full path comes from the asset name alone; the overload below also
        /// passes a scene name.
        /// </summary>
        private IContentView CreateAndConfigureCustomAssetView(RewardContainerOptions options, Size size)
        {
            var view = new CustomAssetView(_game, _loader, size, PackageList.GetRewardContainerCustomAssetFullPath(options.Asset));
            view.Configure(options);
            return view;
        }
        
        private IContentView CreateAndConfigureCustomAssetView(RewardContainerOptions options, Size size, string scene)
        {
            var view = new CustomAssetView(_game, _loader, size, PackageList.GetRewardContainerCustomAssetFullPath(options.Asset, scene));
            view.Configure(options);
            return view;
        }
    }
}
