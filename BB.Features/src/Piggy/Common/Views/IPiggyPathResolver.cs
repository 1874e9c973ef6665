/*
 * Resolves asset paths for piggy views. The main popup, break popup, break button and info page
 * each have a default path and a promo path chosen by promo id. The widget has only a promo path,
 * and its tooltip has only a default.
 */
namespace BB.Features.Piggy.Common.Views
{
	public interface IPiggyPathResolver
	{
		string GetDefaultMainPopupPath();
		string GetPromoMainPopupPath(string promoId);

		string GetDefaultBreakPopupPath();
		string GetPromoBreakPopupPath(string promoId);

		string GetDefaultFlyingCreditsPath();

		string GetDefaultInstructionPopupPath();

		string GetPromoWidgetPath();
		string GetDefaultWidgetTooltipPath();

		string GetDefaultBreakButtonPath();
		string GetPromoBreakButtonPath(string promoId);
		
		string GetDefaultInfoPagePath();
		string GetPromoInfoPagePath(string promoId);
		
		string GetDefaultBingoSummaryAnimationPath();

		string GetDefaultBffBadgeViewPath();
		string GetDefaultBffBadgeContentPath();
	}
}
