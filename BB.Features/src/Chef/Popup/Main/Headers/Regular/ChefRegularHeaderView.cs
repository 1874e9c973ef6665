/*
 * Wraps the regular header's scene root. It finds the badge banner's state holder and builds the
 * main and kitchen sub-components from the same root through injected factories. The badge is
 * shown or hidden by switching that holder's state.
 */
using BB.Assets;
using BB.Assets.Components;
using BB.Features.Chef.Popup.Kitchen.Headers.Regular;
using BB.Features.Chef.Popup.Main.Headers.Regular.Main;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Chef.Popup.Main.Headers.Regular
{
    internal class ChefRegularHeaderView : UiControl, IChefRegularHeaderView
    {
        private readonly IControlComponentHolder _badgeStates;

        public ChefRegularHeaderView(ContainerNode root, IHierarchicContentManager hierarchicContentManager, Func<ContainerNode, IChefRegularHeaderMainComponent> mainHeaderFactory, Func<ContainerNode, IChefRegularHeaderKitchenComponent> kitchenHeaderFactory) : base(root, hierarchicContentManager)
        {
            // The lookup uses FindByIdAndVerify, unlike a plain FindById, because the badge state
            // holder is needed by SetBadgeVisibility.
            _badgeStates = root.FindByIdAndVerify<IControlComponentHolder>("badge_complete_banner");
            MainHeaderView = mainHeaderFactory(root);
            KitchenHeaderView = kitchenHeaderFactory(root);
        }

        public IChefRegularHeaderMainComponent MainHeaderView { get; }
        public IChefRegularHeaderKitchenComponent KitchenHeaderView { get; }

        public void SetBadgeVisibility(bool isVisible)
        {
            // True selects the "default" state, which shows the badge; false selects "empty".
            _badgeStates.ToState(isVisible ? "default" : "empty");
        }
    }
}
