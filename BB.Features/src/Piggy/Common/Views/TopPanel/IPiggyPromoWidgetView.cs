/*
 * A piggy widget view that also takes a promo id and can show a sale ribbon.
 */
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Piggy.Views;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    public interface IPiggyPromoWidgetView : IPiggyWidgetView, IPiggyPromoView
    {
        void ShowSaleRibbon();
    }
}
