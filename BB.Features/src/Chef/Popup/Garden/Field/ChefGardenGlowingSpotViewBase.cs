/*
 * Shared base for garden spot views that can glow and report clicks. The constructor wires the
 * named spot button to DoClick, and derived classes store the spot in Spot from their Setup.
 * Highlighting switches the "spot_glow" holder between its show and hide states.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal abstract class ChefGardenGlowingSpotViewBase<TSpot> : UiControl, IChefGardenGlowingSpotView where TSpot : ChefGardenSpot
    {
        private readonly IControlComponentHolder _glowStates;
        protected readonly AbstractButtonNode Button;
        protected TSpot Spot;

        protected ChefGardenGlowingSpotViewBase(string spotButtonId, ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _glowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spot_glow");
            Button = rootNode.FindByIdAndVerify<AbstractButtonNode>(spotButtonId);
            Button.Clicked += DoClick;
        }

        public void TurnHighlightingOff()
        {
            _glowStates.ToState("glow_hide");
        }

        public void TurnHighlightingOn()
        {
            _glowStates.ToState("glow_show");
        }

        public abstract void Setup(TSpot spot);

        /// <summary>
        /// Starts with a no-op handler, so Invoke works with no subscribers. Before Setup assigns
        /// Spot, a click passes null.
        /// </summary>
        public event Action<TSpot> Clicked = a => {};

        protected void DoClick()
        {
            Clicked.Invoke(Spot);
        }
    }
}
