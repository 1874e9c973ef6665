/*
 * Fills one collected-item icon in the dice round summary. The amount text node and the state
 * holder are looked up once by id in the constructor. SetupItem then writes the amount with comma
 * grouping and switches the holder to that item type's state.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Dice.RoundSummary
{
	internal class DiceItemIconComponent
	{
		private readonly AbstractTextRendererNode _itemTextNode;
		private readonly IControlComponentHolder _itemStates;

		public DiceItemIconComponent(AbstractNode rootNode)
		{
			_itemTextNode = rootNode.FindById<AbstractTextRendererNode>("item_amount");
			_itemStates = rootNode.FindById<IControlComponentHolder>("item_states");
		}

		public void SetupItem(DiceItemModel itemModel)
		{
			_itemTextNode.SetText(itemModel.Amount.ToCommaSeparatedString());
			// The "D" format writes the enum's numeric value, so a type whose value is 2 selects
			// state "item_2".
			string itemState = $"item_{itemModel.Type:D}";
			StateUtils.ToState(_itemStates, itemState);
		}
	}
}
