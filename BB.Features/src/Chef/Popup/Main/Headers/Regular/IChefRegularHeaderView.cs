/*
 * Declares the regular header content view. It exposes a main header component and a kitchen
 * header component separately, and toggles badge visibility.
 */
using BB.Features.Chef.Popup.Kitchen.Headers.Regular;
using BB.Features.Chef.Popup.Main.Headers.Regular.Main;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Headers.Regular
{
    internal interface IChefRegularHeaderView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// Getter-only, so callers reach the main part through this view but cannot replace it.
        /// </summary>
        IChefRegularHeaderMainComponent MainHeaderView { get; }
        IChefRegularHeaderKitchenComponent KitchenHeaderView { get; }

        void SetBadgeVisibility(bool isVisible);
    }
}
