/*
 * Creates the views of the purchase-bundles rack: the rack window, chest icons and the mode
 * selector. The rack window gets a new mode selector built from the same model on each call. For
 * the selector, the skin type chooses which view interface is created from one shared path.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Core;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common
{
    internal class PurchaseBundlesRackViewsFactory : IPurchaseBundlesRackViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IPreGameRackPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;

        public PurchaseBundlesRackViewsFactory(IUiFactory uiFactory, IPreGameRackPathResolver pathResolver, ICreateResourceCommand createResourceCommand, ITreasureChestsPathResolver treasureChestsPathResolver)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _treasureChestsPathResolver = treasureChestsPathResolver;
        }

        public IPurchaseBundleRackView CreateBundleWindowView(BffModel model)
        {
            return _uiFactory.Create<IPurchaseBundleRackView>(true).WithModeSelector(CreateModeSelectorView(model));
        }

        public async Task<IOperationResult<IContentView>> CreateChestViewAsync(ChestModel model, CancellationToken token)
        {
            // The chest icon path depends on the chest level.
            var createChestOperation = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_treasureChestsPathResolver.ResolveChestIconPath(model.Level), DownloadSettings.Default, token);
            // A cancelled chest load is returned as is, so no decoration is attempted.
            if (createChestOperation.IsCancelled)
            {
                return createChestOperation;
            }

            var view = createChestOperation.Result;

            // The decoration is optional: a null or empty name skips it, and a decoration load
            // that does not complete leaves the chest without it instead of failing.
            if (!string.IsNullOrEmpty(model.BffChestDecorationResourceName))
            {
                var chestDecorationIconPath = _treasureChestsPathResolver.ResolveBffChestDecorationPath(model.BffChestDecorationResourceName);
                var operation = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(chestDecorationIconPath, DownloadSettings.Default, token);

                if (operation.IsCompleted)
                {
                    // The decoration is scaled uniformly into the chest's reward_icon_ph
                    // placeholder.
                    view.Content.FindById<ContainerNode>("reward_icon_ph").AddWithScaling(operation.Result, StretchMode.Uniform);
                }
            }

            // The chest operation is returned, so the decoration's outcome never changes the
            // result.
            return createChestOperation;
        }

        public IModeSelectorView CreateModeSelectorView(BffModel model)
        {
            var path = _pathResolver.ResolveModeSelectorObjectPath();

            // Both skins load from the same path and differ only in the requested view type; any
            // other skin value throws.
            switch (model.ModeSelectorType)
            {
                case ModeSelectorSkinType.Classic:
                    return _uiFactory.Create<IModeSelectorClassicView>(path, true);
                case ModeSelectorSkinType.Slider:
                    return _uiFactory.Create<IModeSelectorView>(path, true);
                default:
                    throw new InvalidOperationException($"Cannot create mode selector of {model.ModeSelectorType} type");
            }
        }
    }
}
