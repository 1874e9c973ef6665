/*
 * A golden wheel summary banner that shows a reward either as a view with an amount string or, for
 * style UI rewards, as the view alone.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using ContentSystem.Scenes;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views
{
    internal interface IGoldenWheelSummaryBannerView : ISummaryBannerView
    {
        void SetSimpleReward(IContentView rewardView, string amount);

        void SetStyleUiReward(IContentView rewardView);
    }
}
