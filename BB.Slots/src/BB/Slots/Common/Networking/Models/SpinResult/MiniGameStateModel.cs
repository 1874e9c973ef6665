/*
 * Mini-game state: completion flag, bonus game index, items, shared common data and a hybrid
 * state.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameStateModel
    {
        public bool IsCompleted;
        public int BonusGameIndex;
        public MiniGameItemModel[] Items;
        public MiniGameCommonDataModel CommonData;
        public HybridStateModel HybridState;
    }
}
