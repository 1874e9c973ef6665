/*
 * Main store popup view that returns Unit and can be cancelled. It is made of components under a
 * root node, including tab title and tab bar, IPrsComponent, timer, info and preloader buttons and
 * an overlay. Its tab view is settable. It can show a dummy or the real content and can animate
 * the close button.
 */
using BB.Assets;
using BB.Features.Store.MainPopup.Views.Components;
using BB.Features.Store.Tabs.Basis.Views;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Features.Store.MainPopup.Views
{
    internal interface IStorePopupView : IContentViewWithResult<Unit>, ICancallable
    {
        ContainerNode RootNode { get; }

        /// <summary>
        /// Settable, so the tab view shown in the popup is swapped from outside.
        /// </summary>
        ITabView TabView { get; set; }

        ITabTitleComponent TabTitleComponent { get; }
        ITabBarComponent TabBarComponent { get; }
        IPrsComponent PrsComponent { get; }
        IStoreTimerComponent StoreTimerComponent { get; }
        IInfoButtonComponent InfoButtonComponent { get; }
        IPreloaderButtonComponent PreloaderButtonComponent { get; }
        IOverlayComponent OverlayComponent { get; }

        void ShowDummy();
        void ShowContent();
        
        /// <summary>
        /// Returns an IDisposable handle for the spinner overlay.
        /// </summary>
        System.IDisposable ShowSpinnerOverlay();
        void ShowCloseButtonAnimated();
    }
}
