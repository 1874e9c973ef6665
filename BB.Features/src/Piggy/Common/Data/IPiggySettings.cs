/*
 * Piggy settings: a config flag, disabled city ids, a tooltip timeout, per-city tooltip gating
 * with a redeem call, and a widget delay with reporting.
 */
using System.Collections.Generic;

namespace BB.Features.Piggy.Common.Data
{
	public interface IPiggySettings
	{
		bool IsConfigEnabled { get; }
		
		IReadOnlyList<int> DisabledInCities { get; }
		
		int TooltipTimeout { get; }
		
		bool CanShowBffTooltip(int cityId);

		void RedeemBffTooltipShowing(int cityId);
		
		int GetWidgetDelay();
		
		void ReportWidgetTooltipShowing();
	}
}
