/*
 * Tooltip for a tournament reward container that shows a title, a description and a rarity state,
 * each set on a named node in its content.
 */
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
namespace BB.Features.PlayerTournament.Common.ViewBuilding.Views
{
    internal class TournamentRewardContainerTooltipView : OneWayTooltip, ITournamentRewardContainerTooltipView
    {
        public TournamentRewardContainerTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) 
            : base(rootNode, contentManager, inputManager)
        {
        }

        public void SetData(string title, string description, RewardRarity rewardRarity)
        {
            // Rarity is applied as a state key built from its numeric value: a rarity with value 2
            // selects the state "set_2" on the "item_states" node.
            UpdateRarity(rewardRarity);
            UpdateText("title_text", title);
            UpdateText("description_text", description);
        }

        /// <summary>
        /// Reports the whole content's bounding rectangle as the tooltip's bounds.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return Content.BoundingRect;
        }

        private void UpdateRarity(RewardRarity rewardRarity)
        {
            var key = $"set_{(int)rewardRarity}";
            var node = Content.FindById<IControlComponentHolder>("item_states");
            node.ToStateSafe(key);
        }

        private void UpdateText(string id, string value)
        {
            var node = Content.FindById<AbstractTextRendererNode>(id);
            // A missing text node is skipped, so content that lacks one of the two text nodes
            // still gets the other one set.
            if (node == null)
                return;

            node.SetText(value);
        }

    }
}
