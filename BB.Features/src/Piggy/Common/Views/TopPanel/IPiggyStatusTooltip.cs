using BB.Features.Assets.Common;
using BB.Features.Models.Piggy;
using BB.UI.Controls;
using Monosyne;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    /// <summary>
    /// Tooltip that shows piggy status together with its price label.
    /// </summary>
    public interface IPiggyStatusTooltip : IPiggyWidgetTooltip, ITooltip
    {
        /// <summary>
        /// Checks whether the font can render the price string before it is shown.
        /// </summary>
        bool CanDisplayFormattedPrice(string formattedPrice, FontName font);
        /// <summary>
        /// Shows the credit count and the price together.
        /// </summary>
        void SetStatusText(int creditsAmount, string priceLabel);
        /// <summary>
        /// Shows the piggy's credit count with the store's currency code.
        /// </summary>
        void SetData(PiggyInfoModel info, string currencyCode);
    }
}
