/*
 * Craft market view built on the shared save-up market base, adding a countdown timer read from
 * the same root node.
 */
using BB.Features.SaveUpGame.Market.Views;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.Market.Views
{
    internal class CraftMarketView : SaveUpMarketViewBase, ICraftMarketView
    {
        public CraftMarketView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            TimerComponent = new TimerCountdownComponent(rootNode);
            // Handed to AddOwnership so the base view tracks the timer component it created.
            AddOwnership(TimerComponent);
        }

        public ITimerCountdownComponent TimerComponent { get; }
    }
}
