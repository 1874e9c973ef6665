/*
 * Supplies the fixed scene paths for the payment popups, which PaymentsViewsFactory hands to its
 * resource command. The success and restricted paths match the SceneResource attributes on those
 * popup classes, so changing one means changing the other.
 */
namespace BB.Features.Payments.Common.Ui.Factories {
	internal class PaymentsPathResolver : IPaymentsPathResolver {
		public string ResolveSuccessPopupPath() {
			return "builtin/features/popups/shared/purchase_confirmation/success.object";
		}

		public string ResolveInterruptedPopupPath() {
			return "dynamic/features/payments/popups/interrupted_payment_popup/scene.object";
		}

		public string ResolveRestrictedPopupPath() {
			return "builtin/features/popups/shared/incentives/scene.object";
		}

		public string ResolvePendingPurchasePopupPath() {
			return "dynamic/features/payments/popups/fb_pending_purchase/scene.object";
		}

		public string ResolveUnableToCompletePendingPurchasePopup() {
			return "dynamic/features/payments/popups/fb_unable_to_complete/scene.object";
		}
	}
}
