/*
 * Builds the choose-cards step's nodes from ordered highlight lists: the first entry of each list
 * is the one-card item and the last is the two-card item.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    internal class FtueBcsChooseCardsStepConfig : FtueBcsStepConfig
    {
        public readonly ContainerNode OneCardBundle;
        public readonly ContainerNode TwoCardsBundle;
        public readonly AbstractButtonNode BuyOneCardButton;
        public readonly AbstractButtonNode BuyTwoCardsButton;
        /// <summary>
        /// Kept here and not passed to the base, so the step can subscribe to ViewsInitialized.
        /// </summary>
        public readonly ISelectBundleRackView BundleRackView;

        public FtueBcsChooseCardsStepConfig(
            FtueBcsTooltipId tooltipId,
            IReadOnlyList<ContainerNode> nodesToHighlight,
            IReadOnlyList<ButtonNode> buttonsToHighlight,
            ContainerNode sunPlaceholder,
            IReadOnlyList<ControlNode> nodesToLock,
            IReadOnlyList<ButtonNode> buttonsToLock,
            ISelectBundleRackView bundleRackView
            )
            : base(tooltipId, nodesToHighlight, sunPlaceholder, nodesToLock, buttonsToLock)
        {
            // We expect a strict order set in configs
            OneCardBundle = nodesToHighlight.First();
            // With a single-entry list both fields refer to the same node; an empty list makes
            // First throw InvalidOperationException.
            TwoCardsBundle = nodesToHighlight.Last();
            BuyOneCardButton = buttonsToHighlight.First();
            BuyTwoCardsButton = buttonsToHighlight.Last();
            BundleRackView = bundleRackView;
        }
    }
}
