/*
 * One bonus wheel: its id, the winning item value and the item array.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BonusWheelModel
    {
        public int Id;
        public int WinItem;
        public MiniGameItemModel[] Items;
    }
}
