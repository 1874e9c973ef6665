/*
 * Opens an album popup and moves between its pages. On start it builds a context through a graph
 * of async tasks: fetch data, download resources, create the popup, then create the page
 * controller. It then shows the popup with that page and waits for the page controller's results.
 * Each navigation result builds a smaller graph that reuses the existing popup and swaps in the
 * new page view. When a context cannot be used, the code shows an error according to what failed.
 * The popup created in OnStart is shared state; the event handlers and the navigation code all
 * rely on it.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Events;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Views;
using BB.Features.Albums.Common.Status;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Logging;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using Core.Utils.TasksGraph;
using Monosyne;
using System;
using System.Linq;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.Albums.Common.Layout.Controllers
{
	/// <summary>
	/// Generic over the album data response; each subclass only decides how a page controller is
	/// built from the loaded data, and this base class handles loading, showing, navigating and
	/// error handling.
	/// </summary>
	abstract class AlbumControllerBase<TData> : ControllerWithResultBase
		where TData : GetDataResponseBase
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AlbumControllerBase<TData>));

		private readonly IOverlayFactory _overlayFactory;
		private readonly IDownloadRemoteResourceCommand _downloadResourceCommand;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IAlbumNavigationStateHolder _albumNavigationStateHolder;
		private readonly IErrorHandler _errorHandler;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly AlbumSession _albumSession;
		private readonly IAlbumAnalytics _albumAnalytics;
		private readonly IAlbumResourcesDownloader _albumResourcesDownloader;
		private readonly IDataFacade<TData> _dataFacade;
		private readonly AlbumControllerParameters _parameters;

		/// <summary>
		/// Assigned only on the successful path of OnStart; OnDispose checks for null because a
		/// failed initial context leaves it unassigned.
		/// </summary>
		private IAlbumPopup _popup;
		protected TData Data;

		protected AlbumControllerBase(
			IOverlayFactory overlayFactory,
			IDownloadRemoteResourceCommand downloadResourceCommand,
			ICreateResourceCommand createResourceCommand,
			IAlbumResourcesPathResolver albumResourcesPathResolver,
			IShowPopupCommand showPopupCommand,
			IAlbumNavigationStateHolder albumNavigationStateHolder,
			IErrorHandler errorHandler,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			AlbumSession albumSession,
			IAlbumAnalytics albumAnalytics,
			IAlbumResourcesDownloader albumResourcesDownloader,
			IDataFacade<TData> dataFacade,
			AlbumControllerParameters parameters)
		{
			_overlayFactory = overlayFactory;
			_downloadResourceCommand = downloadResourceCommand;
			_createResourceCommand = createResourceCommand;
			_albumResourcesPathResolver = albumResourcesPathResolver;
			_showPopupCommand = showPopupCommand;
			_albumNavigationStateHolder = albumNavigationStateHolder;
			_errorHandler = errorHandler;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_albumSession = albumSession;
			_albumAnalytics = albumAnalytics;
			_albumResourcesDownloader = albumResourcesDownloader;
			_dataFacade = dataFacade;
			_parameters = parameters;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		/// <summary>
		/// Order matters: analytics first, then a context built under a loading overlay. On success
		/// the navigation state is set before any page needs it, and the controller is added before
		/// the popup is shown. WaitForResult is registered before the popup task is awaited, so
		/// page results are processed while the popup is open. Complete runs on both branches once
		/// the popup task finishes or the error has been handled.
		/// </summary>
		protected override async void OnStart()
		{
			_albumAnalytics.ReportOpenAlbumClicked(_parameters.InitialState, _parameters.Source);
			InitialContext context = await CreateInitialContextAsync(_albumSession.AlbumId, _parameters.InitialState);
			if (context.CanBeUsed)
			{
				// Gives the holder a starting state, so OnClosing and back navigation read a real
				// current page.
				_albumNavigationStateHolder.SetCurrent(_parameters.InitialState);

				_popup = context.Popup;
				_popup.SetPage(context.Controller.PageView);

				_popup.Closing += OnClosing;

				AddController(context.Controller);
				// Started but not awaited yet, so the result wiring below is in place while the
				// popup is visible.
				Task<OperationResult<Unit>> popupTask = _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken,
					new AlbumShowingBehavior(_popup));
				this.WaitForResult(context.Controller, ProcessResultAsync);
				await popupTask;
			}
			else
			{
				Log.Info($"Created context for {_parameters.InitialState} can not be used");
				await ShowErrorPopupAsync(context);
				// Releases whatever the graph did create, such as a popup or controller, since
				// none of it will be shown.
				context.Dispose();
			}

			Complete(Unit.Nothing);
		}

		protected override void OnStop()
		{
		}

		/// <summary>
		/// Unsubscribes before disposing, so closing logic cannot call back into a disposed
		/// controller.
		/// </summary>
		protected override void OnDispose()
		{
			if (_popup != null)
			{
				_popup.Closing -= OnClosing;
				_popup.Dispose();
			}
		}

		/// <summary>
		/// Consumes the three album event types by returning true; any other event goes to the base
		/// handler.
		/// </summary>
		protected override bool HandleEvent(IEvent e)
		{
			if (e is AlbumMusicEvent albumMusicEvent)
			{
				HandleAlbumMusicEvent(albumMusicEvent);
				return true;
			}
			if (e is RequestUpdateAlbumDataEvent)
			{
				_dataFacade.RequestUpdate();
				return true;
			}
			if (e is ChangeBackButtonNavigationBehaviourEvent backButtonNavigationEvent)
			{
				HandleBackButtonNavigationChangedEvent(backButtonNavigationEvent);
				return true;
			}

			return base.HandleEvent(e);
		}

		/// <summary>
		/// Maps a page controller's result to an action: close the popup, or navigate to the main
		/// page, a given set, or the state returned by GetNext. An unknown result type is only
		/// logged, and the completed task leaves the popup as it is.
		/// </summary>
		protected virtual Task ProcessResultAsync(ControllerBase controllerBase, AlbumControllerResultBase result)
		{
			if (result is CloseControllerResult)
			{
				_popup.DoClose(Unit.Nothing);
			}
			else if (result is GoToMainPageControllerResult)
			{
				return NavigateToPageAsync(controllerBase, NavigationState.Main);
			}
			else if (result is GoToSetControllerResult goToSetResult)
			{
				return NavigateToPageAsync(controllerBase, NavigationState.CreateSet(goToSetResult.SetId));
			}
			else if (result is GoToPreviousPageControllerResult)
			{
				return NavigateToPageAsync(controllerBase, _albumNavigationStateHolder.GetNext());
			}
			else
			{
				Log.Warn("Unknown result type for albums: " + result.GetType());
			}

			return TaskUtils.CompletedTask;
		}


		/// <summary>
		/// Builds a context for the target state with the already open popup. On success the new
		/// controller is added, the page views are swapped and the old controller is removed. On
		/// failure the error is shown, the partial context is disposed and the whole popup is
		/// closed, so the old controller is never replaced.
		/// </summary>
		protected async Task NavigateToPageAsync(ControllerBase oldController, NavigationState state)
		{
			Context initialContext = await CreateContextAsync(_albumSession.AlbumId, state);
			if (initialContext.CanBeUsed)
			{
				/* here we should dispose the overlay explicitly as we want it to be disposed before we remove the old controller 
				 * otherwise the old controller view will be destroyed before removing the overlay view
				 * and this cause the unwanted behavior
				 * we could use the thenDispose extension method, but this will create the issue
				 * when the task would not be disposed if ControllerWithResultOperationException is thrown inside
				 */
				using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
				{
					// SetCurrent returns the direction used for the swap animation, so the state
					// must be updated before SwapPagesAsync.
					NavigationDirection navigationDirection = _albumNavigationStateHolder.SetCurrent(state);

					AddController(initialContext.Controller);
					await _popup.SwapPagesAsync(initialContext.Controller.PageView, navigationDirection);
					RemoveController(oldController, true);
				}

				// Registered after the overlay is disposed, so the new page's results drive the
				// next navigation.
				this.WaitForResult(initialContext.Controller, ProcessResultAsync);
			}
			else
			{
				Log.Info($"Created context for {state.Page} page can not be used");
				await ShowErrorPopupAsync(initialContext);
				initialContext.Dispose();

				_popup.DoClose(Unit.Nothing);
			}
		}

		/// <summary>
		/// Reports the page that is current at the moment of closing, read from the navigation
		/// holder.
		/// </summary>
		private void OnClosing(OperationResult<Unit> result)
		{
			_albumAnalytics.ReportCloseAlbumClicked(_albumNavigationStateHolder.GetCurrent().Page);
		}

		/// <summary>
		/// Only Mute and Unmute act; any other value of the event is ignored.
		/// </summary>
		private void HandleAlbumMusicEvent(AlbumMusicEvent e)
		{
			if (e == AlbumMusicEvent.Mute)
			{
				_popup.MuteMusic();
			}
			else if (e == AlbumMusicEvent.Unmute)
			{
				_popup.UnmuteMusic();
			}
		}

		private void HandleBackButtonNavigationChangedEvent(ChangeBackButtonNavigationBehaviourEvent e)
		{
			_popup.ChangeBackButtonBehaviour(e.BackNavigationEnabled);
		}

		/// <summary>
		/// Uses a fading spinner overlay for the whole first load. The graph is built inside
		/// TaskUtils.Run and then run to completion. The context is returned even when steps failed
		/// or were cancelled, because RunTasksGraphAsync swallows cancellation; the caller decides
		/// through CanBeUsed.
		/// </summary>
		private async Task<InitialContext> CreateInitialContextAsync(int albumId, NavigationState state)
		{
			Log.Trace($"Creating initial context for {state.Page} page...");
			InitialContext context = new InitialContext();

			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				TasksGraph tasksGraph =
					await TaskUtils.Run(
						() => new TasksGraph(CreateInitialTasksGraphBuilder(albumId, state, context)
							.WithStartCancellation(StopToken)
							.WithLogger(Log)
							.Build()));
				Log.Trace(LogCategory.Application, "Running tasks graph...");
				await RunTasksGraphAsync(tasksGraph);
			}

			Log.Trace("Context is created");

			return context;
		}

		/// <summary>
		/// Same flow as the initial load, but with a plain spinner and the existing _popup passed
		/// into the graph instead of creating one.
		/// </summary>
		private async Task<Context> CreateContextAsync(int albumId, NavigationState state)
		{
			Log.Trace($"Creating context for {state.Page} page...");
			Context context = new Context();

			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				TasksGraph tasksGraph =
					await TaskUtils.Run(
						() => new TasksGraph(CreateTasksGraphBuilder(albumId, state, _popup, context)
							.WithStartCancellation(StopToken)
							.WithLogger(Log)
							.Build()));

				Log.Trace(LogCategory.Application, "Running tasks graph...");
				await RunTasksGraphAsync(tasksGraph);
			}

			Log.Trace("Context is created");

			return context;
		}

		/// <summary>
		/// GetDataAsync, DownloadCommonResourcesAsync and DownloadAdditionalResourcesAsync have no
		/// dependencies, so they can run side by side. The popup waits for common resources, and
		/// the page view waits for the IAlbumPopup result, which arrives as popup. The controller
		/// waits for the TData result plus both downloads. For a Set page, the sticker template
		/// download runs in parallel with the popup chain.
		/// </summary>
		private TasksGraphBuilder CreateInitialTasksGraphBuilder(int albumId, NavigationState state, InitialContext context)
		{
			TasksGraphBuilder builder = new TasksGraphBuilder();

			builder.Node(nameof(GetDataAsync)).Result(() => GetDataAsync(albumId, context));
			builder.Node(nameof(DownloadCommonResourcesAsync))
				.Identity(nameof(DownloadCommonResourcesAsync))
				.Result(() => DownloadCommonResourcesAsync(albumId, context));
			builder.Node(nameof(CreatePopupAsync))
				.DependsOn(nameof(DownloadCommonResourcesAsync))
				.Result(() => CreatePopupAsync(albumId, context));
			builder.Node(nameof(DownloadAdditionalResourcesAsync))
				.Identity(nameof(DownloadAdditionalResourcesAsync))
				.Result(() => DownloadAdditionalResourcesAsync(albumId, state, context));
			builder.Node(nameof(DownloadPageViewAsync))
				.Identity(nameof(DownloadPageViewAsync))
				.DependsOn<IAlbumPopup>()
				.Result(popup => DownloadPageViewAsync(state, popup, context));
			builder.Node(nameof(CreateControllerAsync))
				.DependsOn<TData>()
				.DependsOn(nameof(DownloadAdditionalResourcesAsync))
				.DependsOn(nameof(DownloadPageViewAsync))
				.Result(data => CreateControllerAsync(state, data, context));

			return builder;
		}

		/// <summary>
		/// There are no popup or common resource nodes because the popup already exists, so the
		/// page view download depends on nothing and starts at once.
		/// </summary>
		private TasksGraphBuilder CreateTasksGraphBuilder(int albumId, NavigationState state, IAlbumPopup popup,
			Context context)
		{
			TasksGraphBuilder builder = new TasksGraphBuilder();

			builder.Node(nameof(GetDataAsync)).Result(() => GetDataAsync(albumId, context));
			builder.Node(nameof(DownloadPageViewAsync))
				.Identity(nameof(DownloadPageViewAsync))
				.Result(() => DownloadPageViewAsync(state, popup, context));
			builder.Node(nameof(DownloadAdditionalResourcesAsync))
				.Identity(nameof(DownloadAdditionalResourcesAsync))
				.Result(() => DownloadAdditionalResourcesAsync(albumId, state, context));
			builder.Node(nameof(CreateControllerAsync))
				.DependsOn(nameof(DownloadAdditionalResourcesAsync))
				.DependsOn(nameof(DownloadPageViewAsync))
				.DependsOn<TData>()
				.Result(d => CreateControllerAsync(state, d, context));
			return builder;
		}

		/// <summary>
		/// Cancellation is swallowed only when this controller's StopToken was cancelled. Any other
		/// failure first logs every other inner exception of the graph's aggregate, because only
		/// the thrown one propagates, and then rethrows it unchanged.
		/// </summary>
		private async Task RunTasksGraphAsync(TasksGraph tasksGraph)
		{
			try
			{
				Log.Trace(LogCategory.Application, "Start loading graph tasks");
				await tasksGraph.RunAllTasks();
				Log.Trace(LogCategory.Application, "Loading graph tasks completed");
			}
			catch (OperationCanceledException) when(StopToken.IsCancellationRequested)
			{
			}
			catch (Exception ex)
			{
				foreach (Exception exc in tasksGraph.GetAggregateException().InnerExceptions.Where(e => e != ex))
				{
					Log.Error(LogCategory.Application, "Graph exception occurred", exc);
				}

				throw;
			}
		}

		/// <summary>
		/// The data is stored on the context before the status checks because IsAlbumClosed and
		/// IsAlbumUnderMaintenance read context.Data. A closed or maintenance album still returns
		/// default, so CreateControllerAsync gets null and builds nothing, while
		/// ShowErrorPopupAsync can still tell why.
		/// </summary>
		private async Task<TData> GetDataAsync(int albumId, Context context)
		{
			OperationResult<TData> result = await _dataFacade.GetDataAsync(ViewContext, StopToken);
			if (result.IsCompleted)
			{
				TData data = result.Result;
				context.Data = data;
				if (context.IsAlbumClosed)
				{
					Log.Info("Album is closed");
					return default;
				}

				if (context.IsAlbumUnderMaintenance)
				{
					Log.Info("Album is under maintenance");
					return default;
				}

				return data;
			}

			Log.Warn($"Can not get data for album {albumId}");
			return default;
		}

		/// <summary>
		/// A failed download is only logged and recorded; CreatePopupAsync reads the flag and skips
		/// popup creation.
		/// </summary>
		private async Task DownloadCommonResourcesAsync(int albumId, InitialContext context)
		{
			bool isDownloaded = await _downloadResourceCommand.DownloadAsync(
				_albumResourcesPathResolver.GetMainLayoutCommonResourceBundleId(_albumSession.AlbumId),
				DownloadSettings.Default,
				StopToken);
			context.IsCommonResourceDownloaded = isDownloaded;
			if (!context.IsCommonResourceDownloaded)
			{
				Log.Warn($"Can not download popup common resource for album {albumId}");
			}
		}

		/// <summary>
		/// Returns null when common resources are missing or creation fails; DownloadPageViewAsync
		/// then skips its download, which leaves the resources marked not ready.
		/// </summary>
		private async Task<IAlbumPopup> CreatePopupAsync(int albumId, InitialContext context)
		{
			if (!context.IsCommonResourceDownloaded)
			{
				return null;
			}

			string resourcePath = _albumResourcesPathResolver.GetContainerPath(albumId);
			OperationResult<IAlbumPopup> popupResult = await _createResourceCommand
				.ExecuteAsync<IAlbumPopup>(resourcePath,
					DownloadSettings.Default, StopToken);
			if (popupResult.IsCompleted)
			{
				IAlbumPopup result = popupResult.Result;
				context.Popup = result;
				return result;
			}

			Log.Warn($"Can not create popup for album {albumId}");
			return null;
		}

		/// <summary>
		/// With a null popup, IsPageViewDownloaded stays false, so AreResourcesReady is false for
		/// the whole context.
		/// </summary>
		private async Task DownloadPageViewAsync(NavigationState state, IAlbumPopup popup, Context context)
		{
			if (popup != null)
			{
				bool isDownloaded = await _albumResourcesDownloader.DownloadAsync(state.Page, StopToken);
				context.IsPageViewDownloaded = isDownloaded;
			}
		}

		/// <summary>
		/// A controller is created only with non-null data and ready resources; otherwise
		/// Controller stays null and CanBeUsed is false.
		/// </summary>
		private async Task CreateControllerAsync(NavigationState state, TData data, Context context)
		{
			if (data != null && context.AreResourcesReady)
			{
				OperationResult<AlbumPageControllerBase> controllerResult =
					await CreateControllerInternalAsync(state, data, context);
				if (controllerResult.IsCompleted)
				{
					AlbumPageControllerBase result = controllerResult.Result;
					context.Controller = result;
				}
			}
		}

		/// <summary>
		/// Only Set and Crafting pages need the sticker main template; every other page counts its
		/// additional resources as ready with no download.
		/// </summary>
		private async Task DownloadAdditionalResourcesAsync(int albumId, NavigationState state, Context context)
		{
			AlbumPage currentPage = state.Page;
			if (currentPage == AlbumPage.Set ||
				currentPage == AlbumPage.Crafting)
			{
				string key = _albumResourcesPathResolver.GetStickerMainTemplatePath(albumId)
					.GetContentNodeKey();
				bool isDownloaded = await _downloadResourceCommand.DownloadAsync(
					key,
					DownloadSettings.Default,
					StopToken);
				context.AreAdditionalResourcesDownloaded = isDownloaded;
			}
			else
			{
				context.AreAdditionalResourcesDownloaded = true;
			}
		}

		/// <summary>
		/// Closed is checked before maintenance, and each starts a featured trigger. Missing data
		/// with ready resources shows nothing. Ready data with missing resources shows a blocking
		/// error popup. Every remaining case goes to the error handler without waiting, including
		/// ready data and resources with no controller.
		/// </summary>
		private Task ShowErrorPopupAsync(Context context)
		{
			if (context.IsAlbumClosed)
			{
				return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.AlbumIsClosed, this);
			}

			if (context.IsAlbumUnderMaintenance)
			{
				return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.AlbumIsUnderMaintenance, this);
			}

			if (!context.AreDataReady && context.AreResourcesReady)
			{
				return TaskUtils.CompletedTask;
			}

			ReportableError error = new ReportableError(ErrorCode.FailedToOpenAlbum, "");

			if (context.AreDataReady && !context.AreResourcesReady)
			{
				return ShowBlockingErrorPopupAsync(error);
			}
			else
			{
				_errorHandler.Handle(error);
				return TaskUtils.CompletedTask;
			}
		}

		/// <summary>
		/// The error popup gets its own child view context, which is disposed once the popup has
		/// been handled.
		/// </summary>
		private async Task ShowBlockingErrorPopupAsync(ReportableError error)
		{
			using (IViewContext child = ViewContext.CreateChild())
			{
				await _errorHandler.HandleWithErrorPopupAsync(error, child, StopToken);
			}
		}

		/// <summary>
		/// Builds the page controller for a state; a result that is not completed leaves
		/// Context.Controller null.
		/// </summary>
		protected abstract Task<OperationResult<AlbumPageControllerBase>> CreateControllerInternalAsync(
			NavigationState state, TData data, Context context);

		/// <summary>
		/// A result holder that the graph nodes fill in, each node writing its own fields; the
		/// readiness properties below combine them after the graph ends.
		/// </summary>
		protected class Context : IDisposable
		{
			public TData Data;
			public bool IsPageViewDownloaded;
			public bool AreAdditionalResourcesDownloaded;

			public AlbumPageControllerBase Controller;

			/// <summary>
			/// Both status checks are false while data is missing; the null-conditional chain
			/// treats a missing album or status as not closed.
			/// </summary>
			public bool IsAlbumClosed => AreDataReady && Data.album?.status?.status == AlbumStatus.Closed;
			public bool IsAlbumUnderMaintenance => AreDataReady && Data.is_maintenance;

			/// <summary>
			/// A context is usable only with data, ready resources and a created controller.
			/// </summary>
			public bool CanBeUsed => AreResourcesReady && AreDataReady && Controller != null;
			public virtual bool AreResourcesReady => IsPageViewDownloaded && AreAdditionalResourcesDownloaded;
			public virtual bool AreDataReady => Data != null;

			/// <summary>
			/// Disposes the controller, which may be null when creation was skipped or failed.
			/// </summary>
			public virtual void Dispose()
			{
				Controller.DisposeIfNotNull();
			}
		}

		/// <summary>
		/// The first load also needs the common bundle and a created popup, so they are added to
		/// the readiness check.
		/// </summary>
		private sealed class InitialContext : Context
		{
			public bool IsCommonResourceDownloaded;
			public IAlbumPopup Popup;

			public override bool AreResourcesReady => IsCommonResourceDownloaded && Popup != null && base.AreResourcesReady;

			/// <summary>
			/// Disposes the popup first, then the controller through the base class.
			/// </summary>
			public override void Dispose()
			{
				Popup.DisposeIfNotNull();
				base.Dispose();
			}
		}
	}
}
