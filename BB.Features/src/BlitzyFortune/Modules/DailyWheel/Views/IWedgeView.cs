/*
 * Wedge view filled with a reward icon view and an amount string.
 */
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
    internal interface IWedgeView : IContentView {
        void SetWedgeContent(IContentView rewardIcon, string rewardAmount);
    }
}
