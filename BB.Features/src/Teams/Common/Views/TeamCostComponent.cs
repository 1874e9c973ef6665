/*
 * Shows a TeamCostModel as comma-separated text and switches the old price element to visible only
 * when an old cost exists.
 */
using BB.Features.Teams.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Common.Views
{
    internal class TeamCostComponent
    {
        private readonly AbstractTextRendererNode _cost;
        private readonly AbstractTextRendererNode _oldCost;
        private readonly IControlComponentHolder _oldCostStates;

        public TeamCostComponent(AbstractNode root)
        {
            _cost = root.FindByIdAndVerify<AbstractTextRendererNode>("create_team_amount");
            _oldCost = root.FindByIdAndVerify<AbstractTextRendererNode>("old_price_amount");
            _oldCostStates = root.FindByIdAndVerify<IControlComponentHolder>("old_price");
        }

        public void SetupCost(TeamCostModel model)
        {
            _cost.SetText(model.Cost.ToCommaSeparatedString());

            // Only the visible state is ever set. With no old cost, the old price node keeps its
            // current state and text.
            if (model.OldCost.HasValue)
            {
                _oldCostStates.ToState("visible");
                _oldCost.SetText(model.OldCost.Value.ToCommaSeparatedString());
            }
        }
    }
}
