/*
 * Wraps a powerup icon node, finds its price text node on construction, and carries the slot index
 * the powerups component uses to place it.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Views
{
    internal class PvpPowerupIconView : UiControl, IPvpPowerupIconView
    {
        private readonly AbstractTextRendererNode _priceTextNode;

        public PvpPowerupIconView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _priceTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("pu_price_tf");
        }

        public int Index { get; set; }

        /// <summary>
        /// Starting from an empty handler means the delegate is never null, so raising it needs no
        /// null check.
        /// </summary>
        public event Action<int> Clicked = _ => { };

        /// <summary>
        /// The price is shown as a plain integer with no formatting.
        /// </summary>
        public void SetPrice(int price) => _priceTextNode.SetText(price.ToString());
    }
}
