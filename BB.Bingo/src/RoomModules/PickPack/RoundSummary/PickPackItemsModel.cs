/*
 * Immutable pair of a pick-pack item type and the summed amount collected for it.
 */
using BB.Features.PickPack;

namespace BB.Bingo.RoomModules.PickPack.RoundSummary
{
  internal class PickPackItemsModel
  {
    public readonly PickPackItemType Type;
    public readonly int Amount;

    public PickPackItemsModel(PickPackItemType type, int amount)
    {
      Type = type;
      Amount = amount;
    }
  }
}
