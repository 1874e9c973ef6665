/*
 * One mini-game item with action type, done and last-item flags, stage index and data; HasData
 * reports whether data is not null.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameItemModel
    {
        public MiniGameAction Type;
        public bool IsDone;
        public bool IsLastItem;
        public int StageIndex;
        public MiniGameItemDataModel Data;

        public bool HasData => Data != null;
    }
}
