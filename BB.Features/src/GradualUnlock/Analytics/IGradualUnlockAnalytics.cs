/*
 * Analytics sink for the gradual unlock flow, where each method reports one impression or one
 * click. All but the two bonus rooms methods take the GradualUnlockFeature involved. Info popups
 * for inactive features are reported separately for auto-triggered and manually triggered
 * showings, each with its own impression and click pair.
 */
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Analytics
{
	public interface IGradualUnlockAnalytics
	{
		void SendFeatureUnlockPopupImpression(GradualUnlockFeature feature);

		void SendFeatureUnlockedPopupClickOnCTA(GradualUnlockFeature feature);

		void SendFeatureUnlockedPopupClickOnLater(GradualUnlockFeature feature);

		void SendFeatureUnlockingInfoPopupImpression(GradualUnlockFeature feature);

		void SendFeatureUnlockingInfoPopupClick(GradualUnlockFeature feature);

		void SendFeatureLockedIconClick(GradualUnlockFeature feature);

		void SendAutoTriggeredInactiveFeatureUnlockingInfoPopupImpression(GradualUnlockFeature feature);

		void SendAutoTriggeredInactiveFeatureUnlockingInfoPopupClick(GradualUnlockFeature feature);

		void SendManuallyTriggeredInactiveFeatureUnlockingInfoPopupImpression(GradualUnlockFeature feature);

		void SendManuallyTriggeredInactiveFeatureUnlockingInfoPopupClick(GradualUnlockFeature feature);

		void SendBonusRoomsLockedIconClick();

		void SendBonusRoomsUnlockingInfoTooltipImpression();
	}
}
