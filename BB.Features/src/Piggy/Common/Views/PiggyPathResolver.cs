/*
 * Maps each piggy view to its asset path. Default variants are fixed strings under
 * dynamic/features/piggy. Promo variants use the promoId as a folder name under promos.
 */
namespace BB.Features.Piggy.Common.Views
{
	internal class PiggyPathResolver : IPiggyPathResolver
	{
		public string GetDefaultMainPopupPath()
		{
			return "dynamic/features/piggy/popups/main/popup.object";
		}

		public string GetPromoMainPopupPath(string promoId)
		{
			// The promoId is inserted as given. For example, promoId "x" gives
			// dynamic/features/piggy/promos/x/popup.object.
			return $"dynamic/features/piggy/promos/{promoId}/popup.object";
		}

		public string GetDefaultBreakPopupPath()
		{
			return "dynamic/features/piggy/popups/main/break.object";
		}

		public string GetPromoBreakPopupPath(string promoId)
		{
			return $"dynamic/features/piggy/promos/{promoId}/break.object";
		}

		public string GetDefaultFlyingCreditsPath()
		{
			return "dynamic/features/piggy/popups/main/credits.object";
		}

		public string GetDefaultInstructionPopupPath()
		{
			return "dynamic/features/piggy/popups/instruction/instruction.object";
		}

		/// <summary>
		/// The path is fixed. The widget folder sits under promos, but no promo id is involved.
		/// </summary>
		public string GetPromoWidgetPath()
		{
			return $"dynamic/features/piggy/promos/piggy_widget/piggy.object";
		}

		public string GetDefaultWidgetTooltipPath()
		{
			// The # is part of the returned file name, and this resolver never replaces it.
			return "dynamic/features/piggy/hud/top/tooltip#.object";
		}

		public string GetDefaultBreakButtonPath()
		{
			return "dynamic/features/piggy/popups/main/purchase_button.object";
		}

		public string GetPromoBreakButtonPath(string promoId)
		{
			return $"dynamic/features/piggy/promos/{promoId}/purchase_button.object";
		}

		public string GetDefaultInfoPagePath()
		{
			return "dynamic/features/piggy/popups/main/info.object";
		}

		public string GetPromoInfoPagePath(string promoId)
		{
			return $"dynamic/features/piggy/promos/{promoId}/info.object";
		}

		/// <summary>
		/// Bingo summary and badge assets live under piggy/bingo rather than under popups.
		/// </summary>
		public string GetDefaultBingoSummaryAnimationPath()
		{
			return $"dynamic/features/piggy/bingo/summary/piggy_feature.object";
		}

		public string GetDefaultBffBadgeViewPath()
		{
			return "dynamic/features/piggy/bingo/bff_badge/pa_over_bff_badge#.object";
		}

		public string GetDefaultBffBadgeContentPath()
		{
			return "dynamic/features/piggy/bingo/bff_badge/badge.object";
		}
	}
}
