/*
 * Shows each payment popup in the same sequence: ask PaymentsViewsFactory to create it, show it
 * only if creation completed, then dispose it once showing ends. A creation that does not complete
 * makes the method return quietly, without showing anything. Only the success popup's show result
 * is checked, to report the completed purchase to analytics.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Payments.Common.Ui.Factories;
using BB.Features.Payments.Common.Ui.Views;
using Core;
using Monosyne;

namespace BB.Features.Payments.Common.Ui {
	internal class PaymentsViewsFacade : IPaymentsViewsFacade {
		private readonly IPaymentsViewsFactory _paymentsViewsFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IPaymentsAnalytics _paymentsAnalytics;

		public PaymentsViewsFacade(IPaymentsViewsFactory paymentsViewsFactory, IShowPopupCommand showPopupCommand, IPaymentsAnalytics paymentsAnalytics) {
			_paymentsViewsFactory = paymentsViewsFactory;
			_showPopupCommand = showPopupCommand;
			_paymentsAnalytics = paymentsAnalytics;
		}

		public async Task ShowSuccessPopupAsync(string cost, IViewContext viewContext, CancellationToken token) {
			IOperationResult<IPaymentsSuccessPopup> operationResult = await _paymentsViewsFactory.CreateSuccessPopupAsync(cost, viewContext, token);
			if (operationResult.IsCompleted) {
				// The using block disposes the popup once ShowPopupAsync returns or throws, so the
				// view is released after it closes.
				using (IPaymentsSuccessPopup successPopup = operationResult.Result) {
					var result = await _showPopupCommand.ShowPopupAsync<Unit>(successPopup, viewContext, token);
					// Analytics fire only when the popup was shown to completion, not when showing
					// failed or was cancelled; the source tag is always
					// "PaymentFlowResultHandler".
					if (result.IsCompleted) {
						_paymentsAnalytics.SendPurchaseCompleted("PaymentFlowResultHandler");
					}
				}
			}
		}

		public async Task ShowInterruptedPopupAsync(string header, string body, IViewContext viewContext, CancellationToken token) {
			IOperationResult<IPaymentsInterruptedPopup> operationResult = await _paymentsViewsFactory.CreateInterruptedPopupAsync(header, body, viewContext, token);
			if (operationResult.IsCompleted) {
				using (IPaymentsInterruptedPopup interruptedPopup = operationResult.Result) {
					// The show result is not used here; the method simply waits for the popup to
					// close before disposing it.
					await _showPopupCommand.ShowPopupAsync<Unit>(interruptedPopup, viewContext, token);
				}
			}
		}

		public async Task ShowRestrictedPopupAsync(IViewContext viewContext, CancellationToken token) {
			IOperationResult<IPaymentsRestrictedPopup> operationResult = await _paymentsViewsFactory.CreateRestrictedPopupAsync(viewContext, token);
			if (operationResult.IsCompleted) {
				using (IPaymentsRestrictedPopup restrictedPopup = operationResult.Result) {
					await _showPopupCommand.ShowPopupAsync<Unit>(restrictedPopup, viewContext, token);
				}
			}
		}

		public async Task ShowPendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token) {
			IOperationResult<IPendingPurchasePopup> operationResult = await _paymentsViewsFactory.CreatePendingPurchasePopupAsync(viewContext, token);
			if (operationResult.IsCompleted) {
				using (IPendingPurchasePopup popup = operationResult.Result) {
					await _showPopupCommand.ShowPopupAsync<Unit>(popup, viewContext, token);
				}
			}
		}

		public async Task ShowUnableToCompletePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token) {
			IOperationResult<IUnableToCompletePendingPurchasePopup> operationResult = await _paymentsViewsFactory.CreateUnableToCompletePendingPurchasePopupAsync(viewContext, token);
			if (operationResult.IsCompleted) {
				using (IUnableToCompletePendingPurchasePopup popup = operationResult.Result) {
					await _showPopupCommand.ShowPopupAsync<Unit>(popup, viewContext, token);
				}
			}
		}
	}
}
