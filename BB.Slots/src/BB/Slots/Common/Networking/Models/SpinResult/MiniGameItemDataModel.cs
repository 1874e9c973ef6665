/*
 * Item payload: a float multiplier plus collection id, extra picks, background state, amount,
 * total spins count and label.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameItemDataModel
    {
        public float Multiplier;
        public int CollectionId;
        public int ExtraPicks;
        public int BgState;
        public int Amount;
        public int TotalSpinsCount;
        public int Label;
    }
}
