/*
 * Fills one item slot from a progress item model. The slot's root node is switched to a state
 * named after the item type, the reward view goes into the placeholder for that state, and the
 * amount text is set. Removing an item only detaches the reward view.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Communication.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// One item slot of the summary: switches it to the item's size state, puts the reward icon
    /// into that size's placeholder and shows the amount.
    /// </summary>
    internal class PlayerTournamentItemIconComponent : IPlayerTournamentItemIconComponent
    {
        private readonly ControlNode _itemRootNode;
        private readonly AbstractTextRendererNode _textNode;

        public PlayerTournamentItemIconComponent(ControlNode itemRootNode)
        {
            _itemRootNode = itemRootNode;
            // Looked up once; the same text node serves every size state.
            _textNode = itemRootNode.FindById<AbstractTextRendererNode>("item_value");
        }

        public void AddItem(PlayerTournamentProgressItemModel model, IContentView rewardView)
        {
            string state = GetState(model.Type);
            _itemRootNode.ToState(state);
            // The placeholder id is built from the state name, so a Mega item goes into
            // item_ph_mega, and any type without its own case goes into item_ph_normal.
            _itemRootNode.FindById<ContainerNode>("item_ph_" + state).AddWithScaling(rewardView);
            _textNode.SetText(model.Amount.ToCommaSeparatedString());
        }

        public void RemoveItem(PlayerTournamentProgressItemModel model, IContentView rewardView)
        {
            rewardView.RemoveFromParentSafe();
        }

        private static string GetState(PlayerTournamentItemType type)
        {
            switch (type)
            {
                case PlayerTournamentItemType.Big:
                    return "big";
                case PlayerTournamentItemType.Super:
                    return "super";
                case PlayerTournamentItemType.Mega:
                    return "mega";
                default:
                    return "normal";
            }
        }
    }
}
