/*
 * Applies a chest info view model to the "tooltip" node. It first selects a state matching the row
 * count, then sets each chest item to locked or unlocked.
 */
using BB.MonosyneExt.Utils;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefChestsSetupComponent : IChefChestsSetupComponent
    {
        private readonly ControlNode _chestsNode;

        public ChefChestsSetupComponent(ContainerNode rootNode)
        {
            _chestsNode = rootNode.FindById<ControlNode>("tooltip");
        }
        
        public void Setup(ChefChestInfoViewModel viewModel)
        {
            _chestsNode.ToState($"show_{viewModel.RowsCount}");

            for (int i = 0; i < viewModel.RowsCount; i++)
            {
                // Item ids use the 1-based Index, so five rows address item_1 through item_5.
                _chestsNode.FindById<IControlComponentHolder>($"item_{viewModel[i].Index}").ToState(viewModel[i].Locked ? "locked" : "unlocked");
            }
        }
    }
}
