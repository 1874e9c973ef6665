/*
 * Loads and unloads the PvP modules as child controllers. On a load request it collects module
 * info providers and creates one lifecycle controller per provider in ascending priority. It then
 * loads each module in that order and returns the first cancellation or failure as the event
 * result. _modulesMap pairs each provider with its controller and is what both loading and
 * stopping walk; stopping unloads in the same ascending order and removes each controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Pvp.Composition;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Controllers
{
    internal class PvpModulesController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPvpModulesList _modulesList;
        private readonly IContainer _container;

        /// <summary>
        /// Module list taken once at initialization; CreateModulesAsync finds the module for each
        /// provider in it by ModuleId.
        /// </summary>
        private IList<IPvpModule> _modules;
        /// <summary>
        /// Filled during creation with one entry per created lifecycle controller; load and unload
        /// both sort it by provider priority.
        /// </summary>
        private readonly IList<(IPvpModuleInfoProvider infoProvider, PvpModuleLifecycleController lifecycleController)> _modulesMap =
            new List<(IPvpModuleInfoProvider, PvpModuleLifecycleController)>();

        public PvpModulesController(ICreateControllerCommand createControllerCommand, IContainer container, IPvpModulesList modulesList)
        {
            _createControllerCommand = createControllerCommand;
            _container = container;
            _modulesList = modulesList;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _modules = _modulesList.Modules.ToList();
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
            // Uses the same ascending priority order as loading. The first failed unload
            // dispatches error 113002 and stops, so later modules stay loaded and their
            // controllers stay attached.
            foreach (var (infoProvider, lifecycleController) in _modulesMap.OrderBy(m => m.infoProvider.Info.Priority))
            {
                var unloadResult = lifecycleController.UnloadModule();
                if (unloadResult.Status == PvpModuleOperationStatus.Failed)
                {
                    DispatchBubblingEvent(new PvpErrorEvent(113002, "Failed to unload module " + infoProvider.Info.Id));
                    return;
                }
                // Removed only after its module unloaded without failure.
                RemoveController(lifecycleController);
            }
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is PvpModuleSystemLoadRequestedEvent moduleLoadEvent)
            {
                // Marked as handled at once; OnModulesLoadRequestedAsync sets the event's result
                // when it finishes. Other events go to the base class.
                HandleAsyncEvent(moduleLoadEvent, OnModulesLoadRequestedAsync);
                return true;
            }

            return base.HandleEvent(e);
        }
        
        private async Task OnModulesLoadRequestedAsync(PvpModuleSystemLoadRequestedEvent @event)
        {
            // All lifecycle controllers are created before any module loads; a canceled or failed
            // creation is passed on unchanged as the result.
            var createResult = await CreateModulesAsync();
            if (createResult.Status is PvpModuleOperationStatus.Canceled or PvpModuleOperationStatus.Failed)
            {
                @event.SetResult(createResult);
                return;
            }
            
            // Loads one module at a time in priority order, awaiting each before starting the
            // next.
            foreach (var (_, lifecycleController) in _modulesMap.OrderBy(m => m.infoProvider.Info.Priority))
            {
                var loadResult = await lifecycleController.LoadModuleAsync();
                // A controller that died during the await reports Canceled, and this is checked
                // before the load's own status.
                if (IsControllerDead || loadResult.Status == PvpModuleOperationStatus.Canceled)
                {
                    @event.SetResult(PvpModuleOperationResult.Canceled);
                    return;
                }
                
                if (loadResult.Status == PvpModuleOperationStatus.Failed)
                {
                    // Wrapped in a new failed result that keeps the module's message and code.
                    @event.SetResult(PvpModuleOperationResult.CreateFailed(loadResult.ErrorMessage, loadResult.ErrorCode));
                    return;
                }
            }
            
            @event.SetResult(PvpModuleOperationResult.Completed);
        }

        private async Task<PvpModuleOperationResult> CreateModulesAsync()
        {
            // Providers arrive already sorted by ascending priority.
            foreach (var infoProvider in CollectInfoProviders())
            {
                var moduleId = infoProvider.Info.Id;
                // The factory is resolved by module id before the module itself is checked.
                var moduleFactory = _container.ResolveKeyed<IPvpModuleControllerFactory>(moduleId);
                var module = _modules.FirstOrDefault(m => m.ModuleId == moduleId);
                // A provider whose id matches no module fails the whole creation with code 113003;
                // controllers made for earlier providers remain in _modulesMap.
                if (module is null)
                {
                    return PvpModuleOperationResult.CreateFailed(
                        $"Module with id {moduleId} was received but not supported",
                        113003);
                }

                var parameters = new PvpModuleLifecycleController.Parameters(infoProvider, module, moduleFactory);
                // Creates the lifecycle controller in this controller's view context and canvas,
                // cancellable through StopToken.
                var result = await _createControllerCommand.CreateControllerAsync<PvpModuleLifecycleController, PvpModuleLifecycleController.Parameters>(
                    parameters,
                    prepareAction: null,
                    ViewContext,
                    Canvas,
                    null,
                    StopToken);
                // Cancellation stops creation for all remaining providers.
                if ( result.IsCancelled )
                {
                    return PvpModuleOperationResult.Canceled;
                }

                var lifecycleController = result.Result;
                // If this controller died during the await, the new child is disposed instead of
                // attached, and creation fails with code 113000.
                if (IsControllerDead)
                {
                    lifecycleController.Dispose();
                    return PvpModuleOperationResult.CreateFailed(
                        $"Failed to create controller for {infoProvider.Info.Id} module.",
                        113000);
                }
                
                // Attached as a child and recorded in _modulesMap only after every check has
                // passed.
                AddController(lifecycleController);
                _modulesMap.Add((infoProvider, lifecycleController));
            }
            
            return PvpModuleOperationResult.Completed;
        }

        private IEnumerable<IPvpModuleInfoProvider> CollectInfoProviders()
        {
            var providers = new List<IPvpModuleInfoProvider>();
            // Every registered collector is asked, and only those whose TryCollect succeeds add a
            // provider, so a module loads only when its collector supplies info.
            foreach (var collector in _container.Resolve<IPvpModuleCollector[]>())
            {
                if (collector.TryCollect(out var provider))
                {
                    providers.Add(provider);
                }
            }

            // OrderBy is stable, so equal priorities keep collector order. The sort runs when the
            // result is enumerated.
            return providers.OrderBy(p => p.Info.Priority);
        }
    }
}
