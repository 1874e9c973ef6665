/*
 * A one-way tooltip whose bounds come from its content's bounding rectangle. Showing also switches
 * the replacing_offer_tooltip state holder to show.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Common.Resources.Views.Tooltips
{
    internal class MarketReplacingOfferLockedTooltip : OneWayTooltip, IMarketReplacingOfferLockedTooltip
    {
        private readonly IControlComponentHolder _tooltipStates;

        public MarketReplacingOfferLockedTooltip(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("replacing_offer_tooltip");
        }

        protected override Rectangle GetBoundingRect() => Content.BoundingRect;

        protected override void OnShow()
        {
            base.OnShow();

            _tooltipStates.ToState("show");
        }

        /// <summary>
        /// Disposal follows the base hide, so each instance serves one showing and cannot be
        /// reopened once hidden.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();

            Dispose();
        }
    }
}
