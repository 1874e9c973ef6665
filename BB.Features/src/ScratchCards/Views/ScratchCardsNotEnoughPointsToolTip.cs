/*
 * Shows a tooltip with the number of missing points. ShowInfo writes the amount, places the
 * tooltip through the base Show at the given node, and moves the "tooltip" state holder to "show".
 * Hiding moves it back to "hide". The bounding rectangle is the content's own rectangle.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsNotEnoughPointsToolTip : OneWayTooltip, IScratchCardsNotEnoughPointsToolTip
    {
        private readonly IControlComponentHolder _toolTipStates;
        private readonly AbstractTextRendererNode _pointsText;
        public ScratchCardsNotEnoughPointsToolTip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) 
            : base(rootNode, contentManager, inputManager)
        {
            _toolTipStates = rootNode.FindById<IControlComponentHolder>("tooltip");
            _pointsText = rootNode.FindById<AbstractTextRendererNode>("tf_missing_points");
        }

        public void ShowInfo(ContainerNode node, string amount)
        {
            // The text is set before Show, so the tooltip never appears with the previous amount.
            _pointsText.SetText(amount);
            base.Show(node);
            _toolTipStates.ToState("show");
        }
        protected override Rectangle GetBoundingRect()
        {
            return Content.BoundingRect;
        }

        protected override void OnHide()
        {
            _toolTipStates.ToState("hide");
        }
    }
}
