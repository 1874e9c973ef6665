/*
 * A save-up fly reward view for market currency whose position can be read and set.
 */
using BB.Features.SaveUpGame.Animations.Views;
using Monosyne;

namespace BB.Features.Craft.MiniGame.Views
{
    internal interface ICraftFlyMarketCurrencyView : ISaveUpFlyRewardView
    {
        Vector2D Position { get; set; }
    }
}
