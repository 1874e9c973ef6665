/*
 * One reward entry in an offer's dropdown, with an int id, its rewards and show or hide
 * visibility.
 */
using BB.Features.Views.Components;

namespace BB.Features.Market.Common.Resources.Views.Components
{
    internal interface IMarketOfferRewardComponent
    {
        int Id { get; }
        bool IsVisible { get; }
        IRewardsComponent Rewards { get; }
        
        void Show();
        void Hide();
    }
}
