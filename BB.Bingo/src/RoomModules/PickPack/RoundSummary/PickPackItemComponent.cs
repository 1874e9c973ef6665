/*
 * Binds one pick-pack item view by looking up the "tf_value" text and the "item_states" holder
 * once. SetupItem then writes the amount and selects the state named after the item type's number,
 * so type value 3 gives "item_3".
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PickPack.RoundSummary
{
  internal class PickPackItemComponent
  {
    private readonly AbstractTextRendererNode _itemTextNode;
    private readonly Monosyne.Scene.Components.IControlComponentHolder _itemStates;

    public PickPackItemComponent(AbstractNode rootNode)
    {
      _itemTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_value");
      _itemStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("item_states");
    }

    public void SetupItem(PickPackItemsModel itemModel)
    {
      _itemTextNode.SetText(itemModel.Amount.ToCommaSeparatedString());
      _itemStates.ToState($"item_{(int)itemModel.Type:D}");
    }
  }
}
