/*
 * Binds one power-up balance row to its scene nodes. The constructor finds the nodes by id, fills
 * in the name, the amount and the scaled icon, and keeps the model. Later calls play the fly state
 * with a "+N" label or add to the model's amount and refresh the text.
 */
using BB.Assets;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    public class PowerUpsBalanceItemComponent
    {
        private const string TextNodeId = "tf_text";
        private const string AmountNodeId = "txt_amount";
        private const string MediaContentPlaceholderId = "mc_placeholder";
        private const string ToolTipPlaceholderId = "tooltip_placeholder";

        private readonly AbstractTextRendererNode _amountNode;
        
        private readonly Monosyne.Scene.Components.IControlComponentHolder _rootNodeStates;
        
        private readonly AbstractTextRendererNode _addAmountText;

        public PowerUpsBalanceItemComponent(StorePowerUpsModel storePowerUpsModel, AbstractNode node, IContentView powerUpIcon)
        {
            // The row node must also be a component holder, or the cast throws.
            _rootNodeStates = (Monosyne.Scene.Components.IControlComponentHolder)node;
            _amountNode = node.FindById<AbstractTextRendererNode>(AmountNodeId);
            _addAmountText = node.FindById<AbstractTextRendererNode>("txt_add_amount");

            node.FindById<AbstractTextRendererNode>(TextNodeId).SetText(storePowerUpsModel.Name);
            // Needs the amount node, so it must come after that node is found.
            UpdateAmount(storePowerUpsModel.Amount);

            // The icon is scaled with shrink mode to fit the placeholder.
            node.FindById<ContainerNode>(MediaContentPlaceholderId).AddWithScaling(powerUpIcon, StretchMode.Shrink);

            StorePowerUpsModel = storePowerUpsModel;
            ToolTipPlaceholder = node.FindById<ContainerNode>(ToolTipPlaceholderId);
        }

        public ContainerNode ToolTipPlaceholder { get; }
        
        public StorePowerUpsModel StorePowerUpsModel { get; }

        public void PlayEnrollmentAnim(int amount)
        {
            _rootNodeStates.ToState("fly");
            // For example, 5 shows as "+5".
            _addAmountText.SetText("+" + amount);
        }

        public void UpdateAmountViw(int amount)
        {
            // Changes the model held here, then redraws: an amount of 3 plus 2 shows 5.
            StorePowerUpsModel.Amount += amount;
            UpdateAmount(StorePowerUpsModel.Amount);
        }

        private void UpdateAmount(int amount)
        {
            _amountNode.SetText(amount.ToString());
        }
    }
}
