/*
 * Popup view for the store. Its constructor looks up three state holders and the close button by
 * id under the root node, builds each subcomponent from an injected factory bound to that root,
 * and subscribes to PRS status boost expiry and store timer expiry. Each expiry becomes an update
 * request to the update aggregator with the matching reason. The show and hide methods move
 * holders between named states. ShowSpinnerOverlay returns a handle whose disposal hides the
 * spinner again. OnDispose unsubscribes both events and disposes the timer component.
 */
using BB.Assets;
using BB.Features.Store.MainPopup.Views.Components;
using BB.Features.Store.Tabs.Basis.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Ioc;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;

namespace BB.Features.Store.MainPopup.Views
{
    internal class StorePopupView : Popup<Unit>, IStorePopupView
    {
        private readonly IStoreUpdateRequestAggregator _updateRequestAggregator;

        private readonly IControlComponentHolder _noTilesStates;
        private readonly IControlComponentHolder _spinnerStates;
        private readonly IControlComponentHolder _closeBtnControl;

        public StorePopupView(
            ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, ITabBarComponent> tabBarFactory,
            Func<ContainerNode, IPrsComponent> prsFactory,
            Func<ContainerNode, IStoreTimerComponent> saleTimerFactory,
            Func<ContainerNode, IInfoButtonComponent> infoButtonComponentFactory,
            Func<ContainerNode, IPreloaderButtonComponent> preloaderButtonComponentFactory,
            Func<ContainerNode, IOverlayComponent> overlayComponentFactory,
            Func<ContainerNode, ITabTitleComponent> tabTitleComponent,
            IStoreUpdateRequestAggregator updateRequestAggregator)
            : base(rootNode, contentManager)
        {
            _updateRequestAggregator = updateRequestAggregator;
            _noTilesStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("no_tiles");
            _spinnerStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("spinner_states");
            _closeBtnControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_close_controller");

            HandleCloseButton(rootNode.FindByIdAndVerify<ButtonNode>("close_button"));

            TabTitleComponent = tabTitleComponent(rootNode);

            TabBarComponent = tabBarFactory(rootNode);

            PrsComponent = prsFactory(rootNode);
            PrsComponent.StatusBoostExpired += OnStatusBoostExpired;

            StoreTimerComponent = saleTimerFactory(rootNode);
            StoreTimerComponent.Expired += OnSaleExpired;

            InfoButtonComponent = infoButtonComponentFactory(rootNode);
            PreloaderButtonComponent = preloaderButtonComponentFactory(rootNode);

            OverlayComponent = overlayComponentFactory(rootNode);
        }

        public ContainerNode RootNode => _rootNode;
        /// <summary>
        /// Settable from outside. StorePopupViewPresenter reads TabView.TableComponent, so TabView
        /// must be assigned before content is shown.
        /// </summary>
        public ITabView TabView { get; set; }
        public ITabTitleComponent TabTitleComponent { get; }
        public ITabBarComponent TabBarComponent { get; }
        public IPrsComponent PrsComponent { get; }
        public IStoreTimerComponent StoreTimerComponent { get; }
        public IInfoButtonComponent InfoButtonComponent { get; }
        public IPreloaderButtonComponent PreloaderButtonComponent { get; }
        public IOverlayComponent OverlayComponent { get; }

        public void ShowDummy()
        {
            _noTilesStates.ToState("show");
        }

        public void ShowContent()
        {
            _noTilesStates.ToState("hide");
        }

        /// <summary>
        /// StoreUpdateService holds this handle for the whole check-update command, so the spinner
        /// covers the popup until the command returns.
        /// </summary>
        public IDisposable ShowSpinnerOverlay()
        {
            _spinnerStates.ToState("show");
            return new DisposableSource(() => _spinnerStates.ToState("hide"));
        }

        /// <summary>
        /// Uses the "show_delayed" state rather than "show", which lets the holder delay the close
        /// button's appearance.
        /// </summary>
        public void ShowCloseButtonAnimated()
        {
            _closeBtnControl.ToState("show_delayed");
        }

        protected override void OnDispose()
        {
            PrsComponent.StatusBoostExpired -= OnStatusBoostExpired;
            StoreTimerComponent.Expired -= OnSaleExpired;
            // Only the timer component is disposed here. The other components are left as they
            // are.
            StoreTimerComponent.DisposeIfNotNull();
        }

        private void OnSaleExpired()
        {
            // In StoreUpdateService, the shown aggregator, this request is ignored while an update
            // is running and deferred while the update is locked.
            _updateRequestAggregator.RequestUpdate(Features.Store.Analytics.StoreUpdatingReason.SaleExpired);
        }

        private void OnStatusBoostExpired()
        {
            _updateRequestAggregator.RequestUpdate(Features.Store.Analytics.StoreUpdatingReason.StatusBoostExpired);
        }
    }
}
