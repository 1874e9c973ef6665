/*
 * Wraps a summary item icon: finds its value text and state holder by id, then shows an amount and
 * switches to the state for an item type.
 */
namespace BB.Bingo.RoomModules.Pvp.Common.RoundSummary
{
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using MonosyneExt.Utils;

    internal class PvpItemIconComponent
    {
        private readonly AbstractTextRendererNode _itemTextNode;
        private readonly IControlComponentHolder _itemStates;

        public PvpItemIconComponent(AbstractNode rootNode)
        {
            _itemTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_value");
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_states");
        }

        /// <summary>
        /// For example, type 2 with amount 1500 selects state "item_2" and sets the text from
        /// ToCommaSeparatedString.
        /// </summary>
        public void SetupItem(int itemType, int amount)
        {
            _itemTextNode.SetText(amount.ToCommaSeparatedString());
            _itemStates.ToState($"item_{itemType}");
        }
    }
}
