/*
 * Builds payment popups by loading their scene resources and, for popups that show text, filling
 * that text in. Each public method takes its path from the path resolver and ends in
 * CreateViewAsync, which runs the resource command and exposes the result as the view interface.
 * Popups needing text go through a ViewFactoryFlow whose WithVoid steps write cost, header or body
 * into the created view, and RunAsync returns the flow's result. The restricted and
 * pending-purchase popups set up their own text, so they skip the flow and load directly.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Payments.Common.Ui.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Payments.Common.Ui.Factories {
	internal class PaymentsViewsFactory : IPaymentsViewsFactory {
		private readonly IPaymentsPathResolver _paymentsPathResolver;
		private readonly ICreateResourceCommand _createResourceCommand;

		public PaymentsViewsFactory(IPaymentsPathResolver paymentsPathResolver, ICreateResourceCommand createResourceCommand) {
			_paymentsPathResolver = paymentsPathResolver;
			_createResourceCommand = createResourceCommand;
		}

		public Task<IOperationResult<IPaymentsSuccessPopup>> CreateSuccessPopupAsync(string cost, IViewContext viewContext, CancellationToken token) {
			return CreateViewFactoryFlow<IPaymentsSuccessPopup>(_paymentsPathResolver.ResolveSuccessPopupPath(), viewContext, token)
				.WithVoid(whenCompleted: v => v.SetCost(cost))
				.RunAsync();
		}

		public Task<IOperationResult<IPaymentsInterruptedPopup>> CreateInterruptedPopupAsync(string header, string body, IViewContext viewContext, CancellationToken token) {
			return CreateViewFactoryFlow<IPaymentsInterruptedPopup>(_paymentsPathResolver.ResolveInterruptedPopupPath(), viewContext, token)
				.WithVoid(whenCompleted: v => v.SetHeader(header))
				.WithVoid(whenCompleted: v => v.SetBody(body))
				.RunAsync();
		}

		public Task<IOperationResult<IPaymentsRestrictedPopup>> CreateRestrictedPopupAsync(IViewContext viewContext, CancellationToken token) {
			return CreateViewAsync<IPaymentsRestrictedPopup>(_paymentsPathResolver.ResolveRestrictedPopupPath(), viewContext, token);
		}

		public Task<IOperationResult<IPendingPurchasePopup>> CreatePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token) {
			return CreateViewAsync<IPendingPurchasePopup>(_paymentsPathResolver.ResolvePendingPurchasePopupPath(), viewContext, token);
		}

		public Task<IOperationResult<IUnableToCompletePendingPurchasePopup>> CreateUnableToCompletePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token) {
			return CreateViewAsync<IUnableToCompletePendingPurchasePopup>(_paymentsPathResolver.ResolveUnableToCompletePendingPurchasePopup(), viewContext, token);
		}

		private ViewFactoryFlow<TView> CreateViewFactoryFlow<TView>(string path, IViewContext viewContext, CancellationToken token) where TView : IContentView {
			// The lambda defers loading until the flow runs it, with the same path, context and
			// token; the label names the view type so a flow's work can be identified.
			return new ViewFactoryFlow<TView>(() => CreateViewAsync<TView>(path, viewContext, token), token, $"Create {typeof(TView)}");
		}

		private Task<IOperationResult<TView>> CreateViewAsync<TView>(string path, IViewContext viewContext, CancellationToken token) where TView : IContentView {
			// Every popup loads with DownloadSettings.Default and the caller's view context and
			// token; AsInterfaceAsync converts the command's result to the requested view type.
			return _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, viewContext, token).AsInterfaceAsync<TView>();
		}
	}

}
