/*
 * Creates a popup view and shows it through a show-popup command inside a child view context. A
 * fade or invisible overlay covers the whole operation, while a spinner overlay covers only the
 * creation of the view. The Unit overload returns the same task typed as a plain Task, so the
 * caller gets no result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.SaveUpGame.Utils
{
	internal static class SaveUpShowPopupUtils
	{
		public static Task CreateAndShowPopupAsync<TView>(IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory, Func<IViewContext, Task<IOperationResult<TView>>> popupFactory, IViewContext viewContext, CancellationToken token, bool showFade = true, IShowingBehavior showingBehavior = null) where TView : class, IContentViewWithResult<Unit>
		{
			return CreateAndShowPopupInternalAsync<TView, Unit>(showPopupCommand, overlayFactory, popupFactory, viewContext, token, showFade, showingBehavior);
		}

		public static Task<IOperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory, Func<IViewContext, Task<IOperationResult<TView>>> popupFactory, IViewContext viewContext, CancellationToken token, bool showFade = true, IShowingBehavior showingBehavior = null) where TView : class, IContentViewWithResult<TResult>
		{
			return CreateAndShowPopupInternalAsync<TView, TResult>(showPopupCommand, overlayFactory, popupFactory, viewContext, token, showFade, showingBehavior);
		}

		private static async Task<IOperationResult<TResult>> CreateAndShowPopupInternalAsync<TView, TResult>(IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory, Func<IViewContext, Task<IOperationResult<TView>>> popupFactory, IViewContext viewContext, CancellationToken token, bool showFade = true, IShowingBehavior showingBehavior = null) where TView : class, IContentViewWithResult<TResult>
		{
			IOperationResult<TResult> result;
			// When showFade is true the default fade overlay is used; when it is false an overlay
			// is still placed, but an invisible one.
			OverlaySettings overlaySettings = (showFade ? OverlaySettings.DefaultFadeOverlay : OverlaySettings.InvisibleOverlay);
			using (IViewContext childViewContext = viewContext.CreateChild())
			{
				using (overlayFactory.Show(childViewContext, overlaySettings))
				{
					IDisposable lockScreen = overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay);
					TView view;
					try
					{
						IOperationResult<TView> viewOperation = await popupFactory(childViewContext);
						// A token cancelled during creation also aborts the popup; a view that was
						// still created is disposed here, and a new default result is returned.
						if (viewOperation.IsCancelled || token.IsCancellationRequested)
						{
							viewOperation.DisposeIfCompleted();
							return new OperationResult<TResult>();
						}
						view = viewOperation.Result;
					}
					finally
					{
						// The spinner is removed whether creation succeeds, is cancelled or
						// throws, and always before the popup itself appears.
						lockScreen?.Dispose();
					}
					// The view is disposed once the popup command returns, then the overlay, and
					// finally the child context.
					using (view)
					{
						result = await showPopupCommand.ShowPopupAsync(view, childViewContext, token, showingBehavior);
					}
				}
			}
			return result;
		}
	}
}
