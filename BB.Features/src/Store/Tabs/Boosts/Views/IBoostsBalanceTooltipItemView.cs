/*
 * One tooltip row: a content view that is given a description text and a boost badge icon.
 */
using BB.Assets;
using BB.Features.Badges.Views;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal interface IBoostsBalanceTooltipItemView : IContentView
    {
        void SetDescription(string description);
        void SetIcon(IBoostBadgeView boostIcon);
    }
}
