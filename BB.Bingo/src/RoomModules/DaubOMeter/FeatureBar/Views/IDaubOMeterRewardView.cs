/*
 * A reward view that adds text colours and a Configure call taking a content view, optional text
 * and a RewardViewType that defaults to Short.
 */
using BB.Assets;
using BB.Features.Rewards.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    interface IDaubOMeterRewardView : IRewardView
    {
        void SetTextColors(Color[] outlineColors, Color textColor);
        void Configure(IContentView view, string text = "", RewardViewType type = RewardViewType.Short);
    }
}
