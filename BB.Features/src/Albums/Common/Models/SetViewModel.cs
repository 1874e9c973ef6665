/*
 * Mutable display data for one set, with progress as CurrentAmount out of TotalAmount, a
 * completion state and a count of new stickers.
 */
using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Models
{
    public class SetViewModel
    {
        #region Fields

        public int Id;
        public string Name;
        public long RewardAmount;
        public FrameColor FrameColor;
        public int CurrentAmount;
        public int TotalAmount;
        public CompletionState State;
        public int NewStickersAmount;

        #endregion
    }
}
