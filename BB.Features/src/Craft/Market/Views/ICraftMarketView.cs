/*
 * Save-up market view extended with a countdown timer component for the craft market.
 */
namespace BB.Features.Craft.Market.Views
{
    using BB.Features.Views.Components;
    using BB.Features.SaveUpGame.Market.Views;

    internal interface ICraftMarketView : ISaveUpMarketView
    {
        ITimerCountdownComponent TimerComponent { get; }
    }
}
