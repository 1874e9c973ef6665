/*
 * Holds the collaborators and the individual loading steps shared by context factories, plus the
 * routine that runs their task graph. Each step receives the same ChefContext and records one
 * outcome on it: the page view download flag, the additional resources flag, the page parameters,
 * or the page controller. The download steps do nothing for ChefPage.Undefined, and controller
 * creation is skipped unless the earlier results are ready. That makes the steps order-sensitive
 * and leaves the ordering to the graph a subclass builds. Failures other than a requested
 * cancellation are logged and rethrown to the caller.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Logging;
using Core.Utils.TasksGraph;
using XLog;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal abstract class ChefContextFactoryBase
    {
        /// <summary>
        /// Static and named after the base class, so every derived factory logs under the same
        /// logger name.
        /// </summary>
        protected static readonly Logger Log = LogManager.Default.GetLogger(nameof(ChefContextFactoryBase));

        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IDownloadRemoteResourceCommand _downloadResourceCommand;
        private readonly IChefPageResourcesPathsProvider _pageResourcesPathsProvider;
        private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
        private readonly IChefPageControllerFactory _chefPageControllerFactory;
        private readonly IChefPageParametersFactory _pageParametersFactory;

        protected ChefContextFactoryBase(ChefSession chefSession,
                                         IChefResourcesPathResolver chefResourcesPathResolver,
                                         IDownloadRemoteResourceCommand downloadResourceCommand,
                                         IChefPageResourcesPathsProvider pageResourcesPathsProvider,
                                         Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
                                         IChefPageControllerFactory chefPageControllerFactory,
                                         IChefPageParametersFactory pageParametersFactory)
        {
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _downloadResourceCommand = downloadResourceCommand;
            _pageResourcesPathsProvider = pageResourcesPathsProvider;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
            _chefPageControllerFactory = chefPageControllerFactory;
            _pageParametersFactory = pageParametersFactory;
        }

        /// <summary>
        /// Awaits every task in the graph and decides which failures reach the caller.
        /// </summary>
        protected static async Task RunTasksGraphAsync(TasksGraph tasksGraph,
                                                       CancellationToken token)
        {
            Log.Trace(LogCategory.Application, "Running tasks graph...");

            // An OperationCanceledException is swallowed only when this token is actually
            // cancelled; a cancellation from any other source falls into the general handler and
            // is rethrown.
            try
            {
                Log.Trace(LogCategory.Application, "Start loading graph tasks");
                await tasksGraph.RunAllTasks();
                Log.Trace(LogCategory.Application, "Loading graph tasks completed");
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { }
            catch (Exception ex)
            {
                // Every graph failure except the one being rethrown is logged, because the
                // rethrown exception reaches the caller anyway; the filter compares by reference.
                var exceptions = tasksGraph.GetAggregateException().InnerExceptions;
                foreach (var e in exceptions.Where(e => e != ex))
                {
                    Log.Error(LogCategory.Application, "Graph exception occurred", e);
                }

                // A bare throw keeps the original stack trace of the exception caught from
                // RunAllTasks.
                throw;
            }
        }

        protected async Task DownloadPageViewAsync(ChefContext context,
                                                   CancellationToken token)
        {
            // With an Undefined page nothing is downloaded and IsPageViewDownloaded keeps whatever
            // value it already had.
            if (context.Page == ChefPage.Undefined) return;

            // The content path depends on both the current session id and the page, so the same
            // page can resolve to different content in different sessions.
            var pageContentPath = _chefResourcesPathResolver.GetPageContentPath(_chefSession.Id,
                                                                                 context.Page);
            var pageContentKey = ResourceMetadataUtils.GetContentNodeKey(pageContentPath);
            var downloadResult = await _downloadResourceCommand.DownloadAsync(pageContentKey,
                                                                              DownloadSettings.WithHighPriority,
                                                                              token);

            // The command's result is stored as is, and CreatePageControllerAsync later reads it
            // through the context's readiness check.
            context.IsPageViewDownloaded = downloadResult;
        }

        protected async Task DownloadAdditionalResourcesAsync(ChefContext context,
                                                     CancellationToken token)
        {
            if (context.Page == ChefPage.Undefined) return;

            // Every path the provider returns is converted to a content node key, and one loader
            // is built for the whole key set with the same high priority as the page view.
            var pageAdditionalResourcesPaths = _pageResourcesPathsProvider.GetPaths(context.Page);
            var keys = pageAdditionalResourcesPaths.Select(ResourceMetadataUtils.GetContentNodeKey)
                                                   .ToArray();
            // A fresh loader is created on each call through the injected factory rather than
            // reused.
            var loader = _chefAssetLoaderFactory.Invoke(keys);
            var downloadResult = await loader.LoadAssetsAsync(DownloadSettings.WithHighPriority,
                                                              token);
            context.AreAdditionalResourcesDownloaded = downloadResult;
        }

        protected async Task CreatePageControllerAsync(ControllerBase controller,
                                             ChefContext context)
        {
            // When either check fails, PageController stays unset and no error is raised, so the
            // only sign is the missing controller on the context.
            if (!context.AreResourcesReady || !context.IsPageParametersCreated) return;

            var createPageControllerResult = await _chefPageControllerFactory.CreateAsync(controller,
                                                                                          context.Page,
                                                                                          context.PageParameters);
            // Only a completed result is taken; any other outcome leaves PageController unset.
            if (createPageControllerResult.IsCompleted)
            {
                context.PageController = createPageControllerResult.Result;
            }
        }

        /// <summary>
        /// Unlike the download steps it has no Undefined check, and it assigns whatever the factory
        /// returns, null included.
        /// </summary>
        protected async Task CreatePageParametersAsync(ControllerBase controller,
                                             ChefContext context,
                                             IViewContext viewContext,
                                             CancellationToken token)
        {
            var pageParameters = await _pageParametersFactory.CreateAsync(controller,
                                                                          context,
                                                                          viewContext,
                                                                          token);
            context.PageParameters = pageParameters;
        }
    }
}
