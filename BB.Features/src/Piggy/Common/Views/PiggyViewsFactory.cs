/*
 * Builds the piggy feature's views: top widget, tooltips, popups, break button, flying credits and
 * info pages. It picks a promo or default variant by whether the piggy service reports an active
 * promotion. Single views load asynchronously through CreatePiggyResourceAsync, which calls the
 * create-resource command and disposes a view that arrives after cancellation. Views with a promo
 * variant go through CreatePiggyPromotableResourceAsync, which picks the path from the first
 * promotion's resource type and tags the view with that promotion's id. Info pages are built
 * synchronously from page containers whose pages are moved into one pages view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Piggy;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;
using System.Linq;

namespace BB.Features.Piggy.Common.Views
{
    internal class PiggyViewsFactory : IPiggyViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IPiggyService _piggyService;
        private readonly IPiggyPathResolver _pathResolver;
        private readonly IPiggyWidgetViewPathResolver _piggyWidgetViewPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly Func<ControlNode, IPiggyInfoPageView> _pageFactory;
        private readonly Func<ControlNode, IPiggyPromoInfoPageView> _promoPageFactory;

        public PiggyViewsFactory(
            IUiFactory uiFactory,
            IPiggyService piggyService,
            IPiggyPathResolver pathResolver,
            IPiggyWidgetViewPathResolver piggyWidgetViewPathResolver,
            ICreateResourceCommand createResourceCommand,
            Func<ControlNode, IPiggyInfoPageView> pageFactory,
            Func<ControlNode, IPiggyPromoInfoPageView> promoPageFactory)
        {
            _uiFactory = uiFactory;
            _piggyService = piggyService;
            _pathResolver = pathResolver;
            _piggyWidgetViewPathResolver = piggyWidgetViewPathResolver;
            _createResourceCommand = createResourceCommand;
            _pageFactory = pageFactory;
            _promoPageFactory = promoPageFactory;
        }

        public async Task<OperationResult<IPiggyWidgetView>> CreateWidgetAsync(CancellationToken token)
        {
            // The promo widget path takes no promotion type. The loaded view is rewrapped because
            // a generic OperationResult of the promo interface cannot be returned as one of the
            // base widget interface.
            if (_piggyService.Info.IsPromoActive)
            {
                var resource = await CreatePiggyResourceAsync<IPiggyPromoWidgetView>(_pathResolver.GetPromoWidgetPath(), token);
                return resource.IsCompleted ? new OperationResult<IPiggyWidgetView>(resource.Result) : new OperationResult<IPiggyWidgetView>();
            }
            // Without a promotion, the widget path comes from the widget view path resolver rather
            // than the piggy path resolver.
            return await CreatePiggyResourceAsync<IPiggyWidgetView>(_piggyWidgetViewPathResolver.GetViewPath(), token);
        }

        public Task<OperationResult<IPiggyWidgetTooltip>> CreateWidgetTooltipAsync(CancellationToken token)
        {
            return CreatePiggyResourceAsync<IPiggyWidgetTooltip>(_pathResolver.GetDefaultWidgetTooltipPath(), token);
        }

        public Task<OperationResult<IPiggyStatusTooltip>> CreateStatusTooltipAsync(CancellationToken token)
        {
            // This uses the command overload that takes no path and returns its task directly, so
            // the cancellation disposal in CreatePiggyResourceAsync does not apply here.
            return _createResourceCommand.ExecuteAsync<IPiggyStatusTooltip>(DownloadSettings.Default, token);
        }

        public Task<OperationResult<IPiggyMainPopup>> CreateMainPopupAsync(CancellationToken token)
        {
            // The default path is resolved now, but the promo path is passed as a method group. It
            // is resolved only when a promotion is active, from that promotion's resource type.
            return CreatePiggyPromotableResourceAsync<IPiggyMainPopup, IPiggyPromoMainPopup, IPiggyMainPopup>(
                _pathResolver.GetDefaultMainPopupPath(), _pathResolver.GetPromoMainPopupPath, token);
        }

        public Task<OperationResult<IPiggyBreakPopup>> CreateBreakPopupAsync(CancellationToken token)
        {
            return CreatePiggyPromotableResourceAsync<IPiggyBreakPopup, IPiggyPromoBreakPopup, IPiggyBreakPopup>(
                _pathResolver.GetDefaultBreakPopupPath(), _pathResolver.GetPromoBreakPopupPath, token);
        }

        public Task<OperationResult<IPiggyInstructionPopup>> CreateInstructionPopupAsync(CancellationToken token)
        {
            return CreatePiggyResourceAsync<IPiggyInstructionPopup>(_pathResolver.GetDefaultInstructionPopupPath(), token);
        }

        public Task<OperationResult<IPiggyBreakButtonView>> CreateBreakButtonAsync(CancellationToken token)
        {
            return CreatePiggyPromotableResourceAsync<IPiggyBreakButtonView, IPiggyPromoBreakButtonView, IPiggyBreakButtonView>(
                _pathResolver.GetDefaultBreakButtonPath(), _pathResolver.GetPromoBreakButtonPath, token);
        }

        public Task<OperationResult<IPiggyFlyingRewardView>> CreateFlyingCreditsAsync(CancellationToken token)
        {
            return CreatePiggyResourceAsync<IPiggyFlyingRewardView>(_pathResolver.GetDefaultFlyingCreditsPath(), token);
        }

        /// <summary>
        /// Promo pages replace the default page entirely: the default container is used only when
        /// no promotion yields a page container.
        /// </summary>
        public IPiggyInfoPagesView CreateInfoPages(Game game)
        {
            var infoPages = new PiggyInfoPagesView(game);
            var canAddPromoPages = TryCreatePromoPages(infoPages);
            if (!canAddPromoPages)
            {
                AddDefaultPage(infoPages);
            }

            return infoPages;
        }

        /// <summary>
        /// TDefault and TPromo both derive from TBase, so either loaded view can be rewrapped as
        /// OperationResult&lt;TBase&gt;. TPromo must be IPiggyPromoView so it can receive the
        /// promotion id.
        /// </summary>
        private async Task<OperationResult<TBase>> CreatePiggyPromotableResourceAsync<TDefault, TPromo, TBase>(
            string defaultPath, Func<string, string> promoPathFunc, CancellationToken token)
            where TDefault : TBase
            where TPromo : TBase, IPiggyPromoView
            where TBase : IPiggyDataContentView
        {
            var model = _piggyService.Info;
            if (model.IsPromoActive)
            {
                // First() needs at least one promotion whenever IsPromoActive is true. With
                // several promotions, only the first one is used.
                var promotion = model.Promotions.First();
                var resource = await CreatePiggyResourceAsync<TPromo>(promoPathFunc(promotion.ResourceType), token);
                if (resource.IsCompleted)
                {
                    // The promotion id is set before the view is returned, so the caller gets a
                    // view already bound to its promotion.
                    resource.Result.SetPromo(promotion.Id);
                    return new OperationResult<TBase>(resource.Result);
                }
                return new OperationResult<TBase>();
            }

            var defaultResource = await CreatePiggyResourceAsync<TDefault>(defaultPath, token);
            return defaultResource.IsCompleted ? new OperationResult<TBase>(defaultResource.Result) : new OperationResult<TBase>();
        }

        private async Task<OperationResult<TResource>> CreatePiggyResourceAsync<TResource>(string viewPath, CancellationToken token)
            where TResource : IPiggyDataContentView
        {
            var resource = await _createResourceCommand.ExecuteAsync<TResource>(viewPath, DownloadSettings.Default, token);
            // A cancelled load returns an OperationResult with no view, so there is nothing to
            // dispose.
            if (resource.IsCancelled)
            {
                return new OperationResult<TResource>();
            }
            // The load finished but the caller has cancelled, so the view would never reach an
            // owner. It is disposed here and an empty result is returned. On success, the caller
            // owns the returned view.
            if (token.IsCancellationRequested)
            {
                resource.Result.Dispose();
                return new OperationResult<TResource>();
            }
            return resource;
        }

        private bool TryCreatePromoPages(IPiggyInfoPagesView pages)
        {
            foreach (var promo in _piggyService.Info.Promotions)
            {
                // The loop stops at the first promotion whose container can be created. Example:
                // with promotions A and B, if A's container fails and B's succeeds, every page
                // comes from B and the method returns true.
                if (_uiFactory.TryCreate<IPiggyInfoPageContainer>(_pathResolver.GetPromoInfoPagePath(promo.ResourceType), out var promoPageContainer, true))
                {
                    // The container is disposed at the end of the block. Each page is first
                    // detached with its whole subtree kept, so it is no longer a child of the
                    // disposed container when it is added to the pages view.
                    using (promoPageContainer)
                    {
                        foreach (var page in promoPageContainer.Pages)
                        {
                            page.RemoveFromParent(ComponentRemoveMode.KeepEntireTree);
                            var uiImagePromoInfoPageView = _promoPageFactory(page);
                            uiImagePromoInfoPageView.SetPromo(promo.Id);
                            pages.AddPage(uiImagePromoInfoPageView);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        private void AddDefaultPage(IPiggyInfoPagesView pages)
        {
            // Unlike the promo pages, the default container is created with Create rather than
            // TryCreate. The same detach-then-dispose order applies.
            using (var defaultPageContainer = _uiFactory.Create<IPiggyInfoPageContainer>(_pathResolver.GetDefaultInfoPagePath()))
            {
                foreach (var page in defaultPageContainer.Pages)
                {
                    page.RemoveFromParent(ComponentRemoveMode.KeepEntireTree);
                    var uiPageView = _pageFactory(page);
                    pages.AddPage(uiPageView);
                }
            }
        }
    }
}
