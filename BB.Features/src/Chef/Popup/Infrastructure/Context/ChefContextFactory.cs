/*
 * Prepares a ChefContext for one page while a spinner overlay covers the controller's view,
 * returning it once the work settles. It builds a task graph of four steps from the base class on
 * the TaskUtils.Run path, with the controller's StopToken as start cancellation. It then runs the
 * graph through RunTasksGraphAsync with the same token. Every step writes into the single shared
 * context instance, so the context is the only channel between the steps and back to the caller.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using Core.Utils;
using Core.Utils.TasksGraph;
using Ioc;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    /// <summary>
    /// Adds only the overlay and the graph wiring; the step logic, the logger and the graph runner
    /// come from ChefContextFactoryBase.
    /// </summary>
    internal class ChefContextFactory : ChefContextFactoryBase, IChefContextFactory
    {
        /// <summary>
        /// Used only to show the spinner for the duration of CreateAsync.
        /// </summary>
        private readonly IOverlayFactory _overlayFactory;

        public ChefContextFactory(IOverlayFactory overlayFactory,
                                  ChefSession chefSession,
                                  IChefResourcesPathResolver chefResourcesPathResolver,
                                  IDownloadRemoteResourceCommand downloadResourceCommand,
                                  IChefPageResourcesPathsProvider pageResourcesPathsProvider,
                                  Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
                                  IChefPageControllerFactory chefPageControllerFactory,
                                  IChefPageParametersFactory pageDataProvider)
            : base(chefSession,
                   chefResourcesPathResolver,
                   downloadResourceCommand,
                   pageResourcesPathsProvider,
                   chefAssetLoaderFactory,
                   chefPageControllerFactory,
                   pageDataProvider)
        {
            _overlayFactory = overlayFactory;
        }

        public async Task<ChefContext> CreateAsync(ControllerBase controller,
                                                   ChefPage page)
        {
            var context = new ChefContext
            {
                Page = page
            };

            // The using block disposes the overlay handle whether the graph completes, is
            // cancelled or throws, so the spinner never outlives the call.
            using (_overlayFactory.Show(controller.ViewContext,
                                        OverlaySettings.SpinnerOverlay))
            {
                // The builder is created and built inside TaskUtils.Run and awaited, and it
                // receives the shared logger so graph diagnostics go to the same log as the steps.
                var tasksGraph = await TaskUtils.Run(() => new TasksGraph(CreateTasksGraphBuilder(controller, context).WithStartCancellation(controller.StopToken)
                                                                                                                      .WithLogger(Log)
                                                                                                                      .Build()));
                // A cancellation through StopToken is swallowed here, so the method still returns
                // the context, possibly only partly filled.
                await RunTasksGraphAsync(tasksGraph,
                                         controller.StopToken);
            }

            // Fields stay unset when the page is Undefined, a gate in CreatePageControllerAsync
            // fails, or the run was cancelled, so callers must check the context before use.
            return context;
        }

        private TasksGraphBuilder CreateTasksGraphBuilder(ControllerBase controller,
                                                          ChefContext context)
        {
            var tasks = new TasksGraphBuilder();

            // This node declares no dependency; the additional-resources download and the
            // controller node both name it.
            tasks.Node("DownloadPageViewAsync")
                 .Identity("DownloadPageViewAsync")
                 .Result(() => DownloadPageViewAsync(context,
                                                     controller.StopToken));

            tasks.Node("DownloadAdditionalResourcesAsync")
                 .Identity("DownloadAdditionalResourcesAsync")
                 .DependsOn("DownloadPageViewAsync")
                 .Result(() => DownloadAdditionalResourcesAsync(context,
                                                       controller.StopToken));

            // This node declares no dependency, so the graph is free to schedule it without
            // waiting for either download.
            tasks.Node("CreatePageParametersAsync")
                 .Identity("CreatePageParametersAsync")
                 .Result(() => CreatePageParametersAsync(controller,
                                                  context,
                                                  controller.ViewContext,
                                                  controller.StopToken));

            // This node declares all three other nodes as dependencies because
            // CreatePageControllerAsync reads the download flags and PageParameters they write;
            // unlike the others, it is given no Identity.
            tasks.Node("CreatePageControllerAsync")
                 .DependsOn("DownloadPageViewAsync")
                 .DependsOn("DownloadAdditionalResourcesAsync")
                 .DependsOn("CreatePageParametersAsync")
                 .Result(() => CreatePageControllerAsync(controller,
                                                         context));

            return tasks;
        }
    }
}
