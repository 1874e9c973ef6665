/*
 * Assembles a ChefStartupContext for opening the chef popup by running a dependency graph of
 * asynchronous steps behind a spinner overlay. CreateAsync seeds the context with the link action,
 * builds the graph from CreateTasksGraphBuilder and hands it to the base class runner with the
 * controller's stop token. Every step reads and writes the one shared context object. Popup
 * creation and the data request start first; the tutorial, page choice, page parameters with their
 * fallback, page downloads and controllers follow in dependency order. The steps here check
 * earlier results such as Popup and IsDataReady and return early when they are missing, so a
 * failed step shows up as unset fields further on.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.LinkAction;
using BB.Features.Chef.Popup.Main.CookingFlow;
using BB.Features.Chef.Popup.Tutorial;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core.Utils;
using Core.Utils.TasksGraph;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    /// <summary>
    /// Builds the full startup context: popup, event data, tutorial, start page and its
    /// controllers, wired as a dependency graph.
    /// </summary>
    internal class ChefStartupContextFactory : ChefContextFactoryBase, IChefStartupContextFactory
    {
        /// <summary>
        /// Only the dependencies used by the startup-specific steps are kept here; the rest go
        /// straight to the base constructor.
        /// </summary>
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IDownloadRemoteResourceCommand _downloadResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Appliers that can turn a deep link into a page; consulted before the fixed switch in
        /// ApplyLinkAction.
        /// </summary>
        private readonly IChefLinkActionApplier[] _chefLinkActionAppliers;
        /// <summary>
        /// Appliers that map the current tutorial step to a page; order matters because the first
        /// acceptor wins.
        /// </summary>
        private readonly IChefTutorialStepApplier[] _chefTutorialStepAppliers;
        private readonly IChefDataUpdateService _chefDataUpdateService;

        /// <summary>
        /// Four parameters (page resource paths, asset loader factory, page controller factory,
        /// page parameters factory) are only forwarded to the base class and not stored here.
        /// </summary>
        public ChefStartupContextFactory(ChefSession chefSession,
                                         IChefResourcesPathResolver chefResourcesPathResolver,
                                         IDownloadRemoteResourceCommand downloadResourceCommand,
                                         IChefPageResourcesPathsProvider pageResourcesPathsProvider,
                                         Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
                                         IChefPageControllerFactory chefPageControllerFactory,
                                         IOverlayFactory overlayFactory,
                                         ICreateResourceCommand createResourceCommand,
                                         IChefTutorialStepsHolder tutorialStepsHolder,
                                         ICreateControllerCommand createControllerCommand,
                                         IChefLinkActionApplier[] chefLinkActionAppliers,
                                         IChefTutorialStepApplier[] chefTutorialStepAppliers,
                                         IChefPageParametersFactory pageDataProvider,
                                         IChefDataUpdateService chefDataUpdateService)
            : base(chefSession,
                   chefResourcesPathResolver,
                   downloadResourceCommand,
                   pageResourcesPathsProvider,
                   chefAssetLoaderFactory,
                   chefPageControllerFactory,
                   pageDataProvider)
        {
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _downloadResourceCommand = downloadResourceCommand;
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _tutorialStepsHolder = tutorialStepsHolder;
            _createControllerCommand = createControllerCommand;
            _chefLinkActionAppliers = chefLinkActionAppliers;
            _chefTutorialStepAppliers = chefTutorialStepAppliers;
            _chefDataUpdateService = chefDataUpdateService;
        }

        /// <summary>
        /// Returns the populated context once the whole graph has run; the caller gets the same
        /// object that every step wrote into.
        /// </summary>
        public async Task<ChefStartupContext> CreateAsync(ControllerBase controller,
                                                          ChefLinkAction linkAction)
        {
            var context = new ChefStartupContext
            {
                LinkAction = linkAction
            };

            // The overlay handle is disposed when the using block ends, so the spinner is removed
            // whether the graph completes or throws.
            using (_overlayFactory.Show(controller.ViewContext,
                                        OverlaySettings.SpinnerWithFadeOverlay))
            {
                // The graph is built inside TaskUtils.Run and awaited, with the stop token
                // attached as start cancellation and the class logger passed in.
                var tasksGraph = await TaskUtils.Run(() => new TasksGraph(CreateTasksGraphBuilder(controller, context).WithStartCancellation(controller.StopToken)
                                                                                                                      .WithLogger(Log)
                                                                                                                      .Build()));
                await RunTasksGraphAsync(tasksGraph,
                                         controller.StopToken);
            }

            // The context is returned even when steps skipped, so its flags and null fields are
            // the only record of which steps succeeded.
            return context;
        }

        /// <summary>
        /// Node names passed to Identity are the keys that DependsOn refers to; nodes without
        /// Identity are leaves that no other node names.
        /// </summary>
        private TasksGraphBuilder CreateTasksGraphBuilder(ControllerBase controller,
                                                          ChefStartupContext context)
        {
            var tasks = new TasksGraphBuilder();

            // CreatePopupAsync and GetDataAsync have no dependencies and run in parallel. Most
            // later steps check both of their results.
            tasks.Node("CreatePopupAsync")
                 .Identity("CreatePopupAsync")
                 .Result(() => CreatePopupAsync(context,
                                                controller.StopToken));

            tasks.Node("GetDataAsync")
                 .Identity("GetDataAsync")
                 .Result(() => GetDataAsync(context,
                                         controller.ViewContext,
                                         controller.StopToken));

            // Depends on both initial nodes because DownloadTutorialViewAsync checks Popup and
            // IsDataReady before doing anything.
            tasks.Node("DownloadTutorialViewAsync")
                 .Identity("DownloadTutorialViewAsync")
                 .DependsOn("CreatePopupAsync")
                 .DependsOn("GetDataAsync")
                 .Result(() => DownloadTutorialViewAsync(controller,
                                                context));

            // Reads IsTutorialViewDownloaded, which only the download step sets, so it must run
            // after it.
            tasks.Node("CreateTutorialAsync")
                 .DependsOn("DownloadTutorialViewAsync")
                 .Result(() => CreateTutorialAsync(controller,
                                          context));

            // Choosing the page needs the fetched data, because tutorial steps and IsDataReady
            // come from it.
            tasks.Node("ApplyLinkAction")
                 .Identity("ApplyLinkAction")
                 .DependsOn("GetDataAsync")
                 .Result(() => ApplyLinkAction(context));

            // Waits for ApplyLinkAction, which is the step that sets context.Page for the
            // parameters to be built from.
            tasks.Node("CreatePageParametersAsync")
                 .Identity("CreatePageParametersAsync")
                 .DependsOn("ApplyLinkAction")
                 .Result(() => CreatePageParametersAsync(controller,
                                            context,
                                            controller.ViewContext,
                                            controller.StopToken));
            // Runs after parameter creation, so a failed page can be replaced by Main and retried
            // before any page download begins.
            tasks.Node("ApplyPageParametersCreationFailureFallbackAsync")
                 .Identity("ApplyPageParametersCreationFailureFallbackAsync")
                 .DependsOn("CreatePageParametersAsync")
                 .Result(() => ApplyPageParametersCreationFailureFallbackAsync(controller,
                                                                        context,
                                                                        controller.ViewContext,
                                                                        controller.StopToken));

            // Waits for the tutorial download so the page is chosen last. The fallback may have
            // set it to Undefined, which makes the download skip.
            tasks.Node("DownloadPageViewAsync")
                 .Identity("DownloadPageViewAsync")
                 .DependsOn("DownloadTutorialViewAsync")
                 .DependsOn("ApplyPageParametersCreationFailureFallbackAsync")
                 .Result(() => DownloadPageViewAsync(context,
                                                     controller.StopToken));

            // Chained after the page view download, so it only starts once the page view step has
            // finished.
            tasks.Node("DownloadAdditionalResourcesAsync")
                 .Identity("DownloadAdditionalResourcesAsync")
                 .DependsOn("DownloadPageViewAsync")
                 .Result(() => DownloadAdditionalResourcesAsync(context,
                                                       controller.StopToken));

            // Needs only the popup and the data, so it can run alongside the tutorial and page
            // chain.
            tasks.Node("CreateCookingFlowControllerAsync")
                 .DependsOn("CreatePopupAsync")
                 .DependsOn("GetDataAsync")
                 .Result(() => CreateCookingFlowControllerAsync(controller,
                                                         context));

            // Unlike the page-switch graph, there is no direct dependency on parameter creation.
            // It is reached through the page download chain instead.
            tasks.Node("CreatePageControllerAsync")
                 .DependsOn("DownloadPageViewAsync")
                 .DependsOn("DownloadAdditionalResourcesAsync")
                 .Result(() => CreatePageControllerAsync(controller,
                                                         context));

            return tasks;
        }

        /// <summary>
        /// Example: a link chose Pantry and its parameters failed. With no tutorial steps, Page
        /// becomes Main and parameters are built again; with tutorial steps, Page becomes
        /// Undefined.
        /// </summary>
        private Task ApplyPageParametersCreationFailureFallbackAsync(ControllerBase controller,
                                                                     ChefContext context,
                                                                     IViewContext viewContext,
                                                                     CancellationToken token)
        {
            // Nothing to do when the parameters already exist, or when no page was chosen because
            // the data failed.
            if (context.IsPageParametersCreated || context.Page == ChefPage.Undefined)
            {
                return Task.CompletedTask;
            }

            // Without a tutorial, the Main page is the fallback and its parameters are built once
            // more. If that also fails, no further retry happens.
            if (!_tutorialStepsHolder.HasSteps)
            {
                context.Page = ChefPage.Main;
                return CreatePageParametersAsync(controller,
                                                context,
                                                viewContext,
                                                token);
            }

            // During a tutorial, no page is shown, so the page-loading steps skip and the tutorial
            // alone drives the popup.
            context.Page = ChefPage.Undefined;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The popup container path is resolved from the session id and created with high download
        /// priority.
        /// </summary>
        private async Task CreatePopupAsync(ChefStartupContext context,
                                            CancellationToken token)
        {
            var popupPath = _chefResourcesPathResolver.GetContainerPath(_chefSession.Id);
            var popupResult = await _createResourceCommand.ExecuteAsync<IChefPopup>(popupPath,
                                                                                    DownloadSettings.WithHighPriority,
                                                                                    token);
            // Only cancellation is checked. On cancellation Popup stays null, so CanBeUsed is
            // false and the popup-dependent steps skip.
            if (popupResult.IsCancelled)
            {
                Log.Warn($"Can not create popup for Chef: {_chefSession.Id}");
                return;
            }

            context.Popup = popupResult.Result;
        }

        /// <summary>
        /// The whole result is stored, failure included, so the startup error report can later read
        /// its RequestException.
        /// </summary>
        private async Task GetDataAsync(ChefStartupContext context,
                                        IViewContext viewContext,
                                        CancellationToken token)
        {
            var getDataResult = await _chefDataUpdateService.UpdateChefDataAsync(viewContext,
                                                                                 token);
            context.RequestDataResult = getDataResult;
        }

        /// <summary>
        /// Decides context.Page in a fixed order: data check, then tutorial step, then link
        /// appliers, then the link switch.
        /// </summary>
        private void ApplyLinkAction(ChefStartupContext context)
        {
            // Without data, the page stays at its initial value and the later steps skip.
            if (!context.IsDataReady) return;

            // A pending tutorial step takes priority over the deep link. It falls back to Main
            // when no applier handles the step.
            if (_tutorialStepsHolder.HasSteps)
            {
                // Example: a step no applier accepts gives Main; a step an applier maps to a page
                // gives that page.
                context.Page = TryApplyTutorialStep(_tutorialStepsHolder.CurrentStep, out var page)
                                   ? page
                                   : ChefPage.Main;

                // Functionality is reset to Default only on the tutorial path.
                _chefSession.Functionality = FunctionalityType.Default;
                return;
            }

            // A matching applier overrides the fixed link-to-page table below.
            if (TryApplyLinkAction(context.LinkAction, out var chefPage))
            {
                context.Page = chefPage;
                return;
            }

            // Only reached when no applier claimed the link; any link not listed here opens Main.
            switch (context.LinkAction.Link)
            {
                case ChefLink.OpenIngredients:
                    context.Page = ChefPage.Pantry;
                    return;
                case ChefLink.OpenRules:
                    context.Page = ChefPage.Rules;
                    return;
                case ChefLink.OpenTiersMap:
                    context.Page = ChefPage.TiersMap;
                    return;
                // The hourly chest link opens the tiers map page.
                case ChefLink.CollectHourlyChest:
                    context.Page = ChefPage.TiersMap;
                    return;
                case ChefLink.OpenGarden:
                    context.Page = ChefPage.Garden;
                    return;
                default:
                    context.Page = ChefPage.Main;
                    return;
            }
        }

        /// <summary>
        /// Returns false with Undefined when the applier array is empty or no applier lists the
        /// link.
        /// </summary>
        private bool TryApplyLinkAction(ChefLinkAction linkAction,
                                        out ChefPage page)
        {
            page = ChefPage.Undefined;
            // Only the first applier that lists the link is tried. If it declines, no later
            // applier gets a chance.
            var applier = _chefLinkActionAppliers.FirstOrDefault(a => a.Links.Contains(linkAction.Link));

            return applier != null && applier.TryApply(linkAction,
                                                       out page);
        }

        private bool TryApplyTutorialStep(ChefTutorialStepId step,
                                          out ChefPage page)
        {
            // Appliers are tried in array order, and the first one that accepts the step wins.
            foreach (var applier in _chefTutorialStepAppliers)
            {
                if (applier.TryApply(step, out page))
                {
                    return true;
                }
            }

            // Reset because declining appliers may already have written the out value; a false
            // result always carries Undefined.
            page = ChefPage.Undefined;
            return false;
        }

        /// <summary>
        /// Runs only when the popup exists, data is ready and tutorial steps are pending; otherwise
        /// IsTutorialHasSteps and IsTutorialViewDownloaded keep their prior values.
        /// </summary>
        private async Task DownloadTutorialViewAsync(ControllerBase controller,
                                                 ChefStartupContext context)
        {
            if (context.Popup == null || !context.IsDataReady || !_tutorialStepsHolder.HasSteps) return;

            // Set before the download, so CanBeUsed still demands a tutorial controller even if
            // the download fails.
            context.IsTutorialHasSteps = true;

            var path = _chefResourcesPathResolver.GetTutorialPath(_chefSession.Id);
            // The download command works on a content node key derived from the tutorial path, not
            // on the path itself.
            var key = ResourceMetadataUtils.GetContentNodeKey(path);
            // Uses controller.StopToken directly; the boolean result is what CreateTutorialAsync
            // later checks.
            context.IsTutorialViewDownloaded = await _downloadResourceCommand.DownloadAsync(key,
                                                                                            DownloadSettings.WithHighPriority,
                                                                                            controller.StopToken);
            if (!context.IsTutorialViewDownloaded)
            {
                Log.Warn($"Can not download tutorial for Chef: {_chefSession.Id}");
            }
        }

        /// <summary>
        /// Repeats the download step's checks and also requires a successful download, so a failed
        /// download leaves TutorialController null.
        /// </summary>
        private async Task CreateTutorialAsync(ControllerBase controller,
                                       ChefStartupContext context)
        {
            if (context.Popup == null ||
                !context.IsDataReady ||
                !_tutorialStepsHolder.HasSteps ||
                !context.IsTutorialViewDownloaded)
            {
                return;
            }

            // The tutorial controller is created on the popup content, so it requires the popup.
            var controllerResult = await _createControllerCommand.CreateControllerAsync<ChefTutorialController>(viewContext: controller.ViewContext,
                                                                                              canvas: context.Popup.Content,
                                                                                              cancellationToken: controller.StopToken);
            // Only cancellation is checked here; on cancellation TutorialController stays null.
            if (controllerResult.IsCancelled)
            {
                Log.Warn($"Can not create tutorial for Chef: {_chefSession.Id}");
                return;
            }

            context.TutorialController = controllerResult.Result;
        }

        /// <summary>
        /// Unlike the tutorial, this controller is created whether or not tutorial steps exist, as
        /// long as the popup and data are present.
        /// </summary>
        private async Task CreateCookingFlowControllerAsync(ControllerBase controller,
                                                     ChefStartupContext context)
        {
            if (context.Popup == null || !context.IsDataReady) return;

            var controllerResult = await _createControllerCommand.CreateControllerAsync<ChefCookingFlowController>(viewContext: controller.ViewContext,
                                                                                                 canvas: context.Popup.Content,
                                                                                                 cancellationToken: controller.StopToken);
            // Only cancellation is checked; on cancellation CookingFlowController stays null and a
            // warning with the session id is logged.
            if (controllerResult.IsCancelled)
            {
                Log.Warn($"Can not create cooking flow controller for Chef: {_chefSession.Id}");
                return;
            }

            context.CookingFlowController = controllerResult.Result;
        }
    }
}
