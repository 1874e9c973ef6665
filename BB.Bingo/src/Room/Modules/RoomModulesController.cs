/*
 * Creates, loads and activates the room's modules in three groups, PlugIn, Basis and Core, and
 * tears them down on stop. On start, a collector turns the city module data into models, a factory
 * builds one controller per model, and each group is loaded in PlugIn, Basis, Core order behind a
 * spinner overlay. After the parent confirms loading, the groups are activated in the same order,
 * and PlugIn modules are notified once Basis is active. Each Module wrapper keeps a lifecycle
 * state, so every pass touches only modules in the matching state. Later RoomModulesUpdatedEvent
 * messages add and remove PlugIn modules only.
 */
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.ErrorHandling;
using BB.Logging;
using BB.Utils;
using Core.Utils;
using Monosyne.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XLog;

namespace BB.Bingo.Room.Modules
{
    internal class RoomModulesController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RoomModulesController), LogCategory.Bingo);

        private readonly Parameters _parameters;
        private readonly IBingoSession _bingoSession;
        private readonly IErrorHandler _errorHandler;

        private readonly IModulesCollector _modulesCollector;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IModuleLifecycleControllerFactory _moduleControllerFactory;

        /// <summary>
        /// All three groups are seeded here so that _modules[type] lookups find a list; a
        /// ModuleType without a seeded list would throw on access.
        /// </summary>
        private readonly Dictionary<ModuleType, List<Module>> _modules =
            new Dictionary<ModuleType, List<Module>>() { { ModuleType.PlugIn, new List<Module>() }, { ModuleType.Basis, new List<Module>() }, { ModuleType.Core, new List<Module>() } };

        public RoomModulesController(Parameters parameters, IBingoSession bingoSession, IErrorHandler errorHandler, IModulesCollector modulesCollector,
            BingoEventAggregator bingoEventAggregator, IOverlayFactory overlayFactory, IModuleLifecycleControllerFactory moduleControllerFactory)
        {
            _parameters = parameters;
            _bingoSession = bingoSession;
            _errorHandler = errorHandler;
            _modulesCollector = modulesCollector;
            _bingoEventAggregator = bingoEventAggregator;
            _overlayFactory = overlayFactory;
            _moduleControllerFactory = moduleControllerFactory;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Read as a plain bool when the update flow is built, so new plug-ins are activated only
        /// if the controller was started when the update began.
        /// </summary>
        private bool Started => State == ControllerState.Started;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The using scope covers only creation and loading, so whatever Show returns is
            // disposed before the notify and activate steps.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlayWithTextWithoutTouchesHandle($"Joining {_bingoSession.City.Name}")))
            {
                var models = _modulesCollector.Collect(_parameters.ModulesData);
                // The chain lists controller creation for every model first, then loading per
                // group in PlugIn, Basis, Core order, all under StopToken.
                await new Flow(StopToken, "RoomModulesStart")
                    .WithTask(() => AddModulesAsync(models))
                    .WithTask(() => LoadModulesAsync(ModuleType.PlugIn))
                    .WithTask(() => LoadModulesAsync(ModuleType.Basis))
                    .WithTask(() => LoadModulesAsync(ModuleType.Core))
                    .Run();
                // If the controller died during the awaits, notification and activation are
                // skipped.
                if (IsControllerDead)
                {
                    return;
                }
            }

            // Modules are not activated until the parent that handles the bubbling
            // BingoRoomModulesLoaded event supplies a result.
            await NotifyRoomModulesAreLoadedAsync();
            if (IsControllerDead)
            {
                return;
            }

            ActivateModules(ModuleType.PlugIn);
            ActivateModules(ModuleType.Basis);
            // Sent after Basis activation and before Core activation, and only to PlugIn modules
            // already in the Activated state.
            NotifyModules(ModuleType.PlugIn, RoomBasisWasActivated.Default);
            ActivateModules(ModuleType.Core);
        }

        protected override void OnStop()
        {
            // With no condition, every module is removed: active ones are deactivated first, and
            // each one is disposed, which leaves all groups empty.
            RemoveModules(ModuleType.PlugIn);
            RemoveModules(ModuleType.Basis);
            RemoveModules(ModuleType.Core);
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomModulesUpdatedEvent modulesUpdatedEvent)
            {
                // Returning true marks the event as consumed; the update itself runs
                // asynchronously through HandleAsyncEvent.
                HandleAsyncEvent(modulesUpdatedEvent, HandleModulesUpdatedEventAsync);
                return true;
            }

            return base.HandleEvent(e);
        }

        private Task HandleModulesUpdatedEventAsync(RoomModulesUpdatedEvent e)
        {
            if (e.Data == null)
            {
                // A null payload is reported as error 30003, and the modules are left unchanged.
                _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(30003, ""));
                return Task.CompletedTask;
            }

            var models = _modulesCollector.Collect(e.Data);
            return UpdateModulesAsync(models);
        }

        private async Task UpdateModulesAsync(IReadOnlyCollection<ModuleModel> models)
        {
            // Plug-ins whose id is missing from the new models are removed, and models whose id
            // matches no module in any group are added, as long as they are PlugIn. Example: with
            // current ids {a, b} and new models {b, c}, a is removed, c is added, and b is left as
            // it is. Only the newly created plug-ins get loaded.
            await new Flow(StopToken, "RoomModulesUpdate")
                .WithVoid(() =>
                {
                    RemoveModules(ModuleType.PlugIn, 
                        module => models.All(model => module.Model.Id != model.Id) && ValidateToUpdate(module.Model));
                })
                .WithTask(() => AddModulesAsync(models.Where(model => _modules.SelectMany(m => m.Value).All(module => module.Model.Id != model.Id) && ValidateToUpdate(model))))
                .WithTask(() => LoadModulesAsync(ModuleType.PlugIn))
                .WithVoid(() =>
                {
                    ActivateModules(ModuleType.PlugIn);
                }, Started)
                .Run();
        }

        private async Task AddModulesAsync(IEnumerable<ModuleModel> models)
        {
            try
            {
                foreach (var model in models)
                {
                    // Controllers are created one model at a time; a cancelled result ends the
                    // loop without error and keeps the modules already added.
                    var controllerResult = await _moduleControllerFactory.CreateAsync(model, Canvas, ViewContext, StopToken);
                    if (controllerResult.IsCancelled)
                    {
                        return;
                    }
                    
                    var controller = controllerResult.Result;
                    // A controller that arrives after this controller has died is disposed at once
                    // and reported as error 30035 instead of being stored.
                    if (IsControllerDead)
                    {
                        controller.Dispose();
                        throw new BingoGameException(30035, $"Model: {model}");
                    }

                    var module = new Module(model, controller, this);
                    // The model's type decides which group list the module joins, and so its load
                    // and activation order.
                    _modules[model.Type].Add(module);
                }
            }
            catch (BingoGameException e)
            {
                // A BingoGameException from creation, including the one thrown above, is raised as
                // a room error instead of propagating; modules added before it stay in place.
                _bingoEventAggregator.Room.RoomError.Raise(e);
            }
        }

        private void RemoveModules(ModuleType type, Func<Module, bool> condition = null)
        {
            // Iterates over a copy so entries can be removed from the live list inside the loop.
            foreach (var module in _modules[type].ToList())
            {
                if (condition == null || condition(module))
                {
                    // Only Activated modules are detached from this controller; modules in any
                    // other state are just disposed.
                    if (module.InState(Module.State.Activated))
                    {
                        module.Deactivate();
                    }

                    module.Dispose();
                    _modules[type].Remove(module);
                }
            }
        }

        private async Task LoadModulesAsync(ModuleType type)
        {
            try
            {
                // Only modules still in the Created state are loaded, so update passes skip ones
                // already loaded. A BingoGameException stops loading the rest of the group.
                foreach (var module in _modules[type])
                {
                    if (module.InState(Module.State.Created))
                    {
                        await module.LoadAsync(StopToken);
                        if (IsControllerDead)
                        {
                            return;
                        }
                    }
                }
            }
            catch (BingoGameException e)
            {
                _bingoEventAggregator.Room.RoomError.Raise(e);
            }
        }

        private void ActivateModules(ModuleType type)
        {
            foreach (var module in _modules[type])
            {
                // Only Loaded modules are started, so modules activated earlier are not added and
                // started a second time.
                if (module.InState(Module.State.Loaded))
                {
                    module.Activate();
                }
            }
        }

        private void NotifyModules(ModuleType type, IEvent e)
        {
            foreach (var module in _modules[type])
            {
                if (module.InState(Module.State.Activated))
                {
                    module.HandleEvent(e);
                }
            }
        }

        private static bool ValidateToUpdate(ModuleModel model)
        {
            // Only PlugIn modules may change at runtime. Any other type logs an error and calls
            // Debugger.Break.
            var valid = model.Type == ModuleType.PlugIn;
            if (!valid)
            {
                System.Diagnostics.Debugger.Break();
                Log.Error($"Trying to update an invalid module: {model}");
            }
            return valid;
        }

        private Task NotifyRoomModulesAreLoadedAsync()
        {
            var modulesLoaded = new BingoRoomModulesLoaded();
            DispatchBubblingEvent(modulesLoaded);
            // The returned task completes when a handler of the bubbled event sets its result.
            return modulesLoaded.WaitForResultAsync();
        }

        public class Parameters
        {
            public readonly CityModuleDto ModulesData;

            public Parameters(CityModuleDto data)
            {
                ModulesData = data;
            }
        }

        /// <summary>
        /// Pairs one module controller with its model and a lifecycle state. A new instance starts
        /// in Created, the enum's default value.
        /// </summary>
        private sealed class Module : IDisposable
        {
            public readonly ModuleModel Model;

            private readonly ModuleControllerBase _controller;
            private readonly ControllerBase _modulesController;
            private State _state;

            public Module(ModuleModel model, ModuleControllerBase controller, ControllerBase modulesController)
            {
                Model = model;
                _controller = controller;
                _modulesController = modulesController;
            }

            public async Task LoadAsync(System.Threading.CancellationToken token)
            {
                await _controller.LoadAsync(token);
                // The state changes only after loading completes, so a module whose LoadAsync
                // throws stays in the Created state.
                _state = State.Loaded;
            }

            public void Activate()
            {
                // Attaches the controller as a child of the room modules controller before
                // starting it.
                _modulesController.AddController(_controller);
                _controller.Start();
                _state = State.Activated;
            }

            public void Deactivate()
            {
                // Detaching does not dispose the controller; RemoveModules calls Dispose right
                // after.
                _modulesController.RemoveController(_controller, false);
                _state = State.Deactivated;
            }

            public void HandleEvent(IEvent e)
            {
                // Events are passed down into the module controller as a diving event.
                _controller.DispatchDivingEvent(e);
            }

            public void Dispose()
            {
                _controller.Dispose();
                _state = State.Disposed;
            }

            public bool InState(State state)
            {
                return _state == state;
            }

            public enum State
            {
                Created,
                Loaded,
                Activated,
                Deactivated,
                Disposed
            }
        }
    }
}
