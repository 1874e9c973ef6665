/*
 * Before popups are created from a view type or a path, the resources for that view are preloaded
 * while an overlay covers a locked view context. The four creation overloads route through
 * WrapToPreloadAsync, passing a preload delegate and a continuation that calls the wrapped
 * command. ShowPopupAsync and the ViewFactoryFlow overload forward directly with no preload. If
 * the remote resource configuration is not initialized, the wrapped command runs at once; a
 * cancelled token or failed preload returns a newly constructed result without calling it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.Resources.Loader
{
	public class ShowPopupCommandLoadDecorator : IShowPopupCommand
	{
		private readonly IShowPopupCommand _showPopupCommand;
		/// <summary>
		/// Lazy defers the factory call until a preload first needs it, so the preloader is never
		/// created while the configuration stays uninitialized; the default Lazy mode runs the
		/// factory at most once, even under concurrent access.
		/// </summary>
		private readonly Lazy<IPreloadResources> _preloadResources;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IRemoteResourceConfigurationStatus _resourceConfigurationStatus;

		public ShowPopupCommandLoadDecorator(IShowPopupCommand showPopupCommand, Func<IPreloadResources> preloadResourcesFactory, IOverlayFactory overlayFactory, IRemoteResourceConfigurationStatus resourceConfigurationStatus)
		{
			_showPopupCommand = showPopupCommand;
			_preloadResources = new Lazy<IPreloadResources>(preloadResourcesFactory);
			_overlayFactory = overlayFactory;
			_resourceConfigurationStatus = resourceConfigurationStatus;
		}
		public Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(IViewContext viewContext, CancellationToken cancellationToken,
			Action<TView> afterPopupCreated = null, IShowingBehavior showingBehavior = null, OverlaySettings overlaySettings = null)
			where TView : IContentViewWithResult<TResult>
		{
			// Preloading is keyed by the view type here, while the path overloads key it by the
			// path string.
			return WrapToPreloadAsync(token => _preloadResources.Value.PreloadResourcesForViewAsync(typeof(TView), token),
				cancellationToken, viewContext, overlaySettings,
				vc => _showPopupCommand.CreateAndShowPopupAsync<TView, TResult>(vc, cancellationToken, afterPopupCreated, showingBehavior, overlaySettings));
		}

		public Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(string path, IViewContext viewContext, CancellationToken cancellationToken,
			Action<TView> afterPopupCreated = null, IShowingBehavior showingBehavior = null, OverlaySettings overlaySettings = null)
			where TView : IContentViewWithResult<TResult>
		{
			return WrapToPreloadAsync(token => _preloadResources.Value.PreloadResourcesForViewAsync(path, token),
				cancellationToken, viewContext, overlaySettings,
				vc => _showPopupCommand.CreateAndShowPopupAsync<TView, TResult>(path, vc, cancellationToken, afterPopupCreated, showingBehavior, overlaySettings));
		}

		public Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(IViewContext viewContext,
			CancellationToken cancellationToken, OverlaySettings overlaySettings = null) where TView : IContentViewWithResult<TResult>
		{
			return WrapToPreloadAsync(token => _preloadResources.Value.PreloadResourcesForViewAsync(typeof(TView), token),
				cancellationToken, viewContext, overlaySettings,
				vc => _showPopupCommand.CreatePopupAsync<TView, TResult>(vc, cancellationToken, overlaySettings));
		}

		public Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(string path, IViewContext viewContext,
			CancellationToken cancellationToken, OverlaySettings overlaySettings = null) where TView : IContentViewWithResult<TResult>
		{
			return WrapToPreloadAsync(token => _preloadResources.Value.PreloadResourcesForViewAsync(path, token),
				cancellationToken, viewContext, overlaySettings,
				vc => _showPopupCommand.CreatePopupAsync<TView, TResult>(path, vc, cancellationToken, overlaySettings));
		}

		/// <summary>
		/// Forwarded without preloading, because the popup instance already exists.
		/// </summary>
		public Task<OperationResult<T>> ShowPopupAsync<T>(IContentViewWithResult<T> popup, IViewContext viewContext,
			CancellationToken cancellationToken, IShowingBehavior showingBehavior = null)
		{
			return _showPopupCommand.ShowPopupAsync(popup, viewContext, cancellationToken, showingBehavior);
		}

		public Task<IOperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(ViewFactoryFlow<TView> viewFactory, IViewContext viewContext, CancellationToken cancellationToken = default,
			IShowingBehavior showingBehavior = null, OverlaySettings overlaySettings = null) where TView : IContentViewWithResult<TResult>
		{
			// Forwarded unchanged; factory flows get no preload step or overlay from this class.
			return _showPopupCommand.CreateAndShowPopupAsync<TView, TResult>(viewFactory, viewContext, cancellationToken, showingBehavior, overlaySettings);
		}

		private async Task<OperationResult<TResult>> WrapToPreloadAsync<TResult>(Func<CancellationToken, Task<bool>> preloadFunc, CancellationToken token,
			IViewContext viewContext, OverlaySettings overlaySettings, Func<IViewContext, Task<OperationResult<TResult>>> func)
		{
			// Checked before taking the lock, so a cancelled request neither locks the context nor
			// shows an overlay.
			if (token.IsCancellationRequested)
			{
				return new OperationResult<TResult>();
			}

			if (_resourceConfigurationStatus.Initialized == false)
			{
				// The original, unlocked context is passed on when preloading is skipped.
				return await func(viewContext);
			}
			
			// Only the overlay shown during preload gets this default; the continuation captured
			// the caller's own argument, so the wrapped command still receives null if none was
			// given.
			overlaySettings = overlaySettings ?? OverlaySettings.SpinnerWithFadeOverlay;

			// The lock lasts until this method returns, covering both the preload and the wrapped
			// call.
			using var lockedViewContext = await viewContext.LockAsync();

			OperationResult<bool> preloadResult;
			// The overlay is disposed as soon as the preload finishes, before the popup is
			// created.
			using(_overlayFactory.Show(lockedViewContext, overlaySettings))
				preloadResult = await AsyncOps.Try(() => preloadFunc(token), token);

			// The token is checked again because cancellation can arrive during the preload; a
			// preload that reports false also stops here.
			if (!preloadResult.IsCompleted || !preloadResult.Result || token.IsCancellationRequested)
			{
				return new OperationResult<TResult>();
			}

			// The locked context is passed on, so the popup is created while the lock is still
			// held.
			return await func(lockedViewContext);
		}
		
	}
}
