/*
 * Adds no members to ITooltip; it only gives this tooltip its own type.
 */
using BB.UI.Controls;

namespace BB.Features.Market.Common.Resources.Views.Tooltips
{
    internal interface IMarketReplacingOfferLockedTooltip : ITooltip
    {
    }
}
