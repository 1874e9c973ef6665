/*
 * View for a garden spot that is still locked: it forwards clicks on its button with the spot
 * given to Setup, hosts a locked-item tooltip, and plays the disappear state when the spot
 * unlocks. Setup only stores the spot.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenLockedSpotView : UiControl, IChefGardenLockedSpotView
    {
        private readonly ContainerNode _tooltipPlaceholder;
        private readonly AbstractButtonNode _spotButton;

        private readonly IControlComponentHolder _spotStates;
        private ChefGardenLockedSpot _spot;

        public ChefGardenLockedSpotView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _tooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("garden_tooltip_ph");
            _spotButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_spot_locked");
            // The lambda reads _spot at click time, so it reports the latest Setup; a click before
            // any Setup passes null.
            _spotButton.Clicked += () => Clicked.Invoke(_spot);
            _spotStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spot_locked_states");
        }

        public void Setup(ChefGardenLockedSpot spot)
        {
            _spot = spot;
        }

        public Task ShowTooltipAsync(IChefGardenLockedItemTooltip tooltip)
        {
            // The tooltip is placed in this view's placeholder and is also given the spot button.
            return tooltip.ShowAsync(_tooltipPlaceholder, _spotButton);
        }

        public Task UnlockAsync()
        {
            return _spotStates.ToStateAsync("disappear");
        }

        public event Action<ChefGardenLockedSpot> Clicked = a => {};
    }
}
