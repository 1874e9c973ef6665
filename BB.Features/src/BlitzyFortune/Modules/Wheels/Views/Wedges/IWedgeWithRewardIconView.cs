/*
 * Wedge view that shows a reward icon content view with an amount string.
 */
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    internal interface IWedgeWithRewardIconView : IWedgeView
    {
        void SetRewardWithIcon(IContentView rewardIcon, string rewardAmount);
    }
}
