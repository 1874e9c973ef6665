/*
 * Wraps one PvP module in a child controller and tracks whether it is loaded. On start it
 * registers the module's bootstrap bindings into the container, builds the module controller
 * through the factory and adds it as a child. LoadModuleAsync and UnloadModule are then called on
 * that controller, and _state ensures an unload only reaches it after a load. Each step is timed
 * with StopwatchHelper and labelled with the module id.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Modules;
using Core.Utils;
using Ioc;

namespace BB.Features.Pvp.Core.Controllers
{
	internal class PvpModuleLifecycleController : ControllerBase
	{
		public class Parameters
		{
			public Parameters(IPvpModuleInfoProvider infoProvider, IPvpModule module, IPvpModuleControllerFactory controllerFactory)
			{
				Module = module;
				ControllerFactory = controllerFactory;
				InfoProvider = infoProvider;
			}

			public IPvpModule                  Module			  { get; }
			public IPvpModuleControllerFactory ControllerFactory { get; }
			public IPvpModuleInfoProvider      InfoProvider		  { get; }
		}

		private enum ModuleState
		{
			Created,
			Loaded,
			Unloaded
		}

		private readonly IContainer				_container;
		private readonly Parameters				_parameters;
		/// <summary>
		/// Null until OnStart runs, so LoadModuleAsync must not be called before the controller has
		/// started.
		/// </summary>
		private          PvpModuleControllerBase _controller;
		/// <summary>
		/// Moves from Created to Loaded to Unloaded; only Loaded lets UnloadModule call into the
		/// module controller.
		/// </summary>
		private ModuleState _state;

		public PvpModuleLifecycleController(Parameters parameters, IContainer container)
		{
			_parameters		   = parameters;
			_container = container;
		}

		public override bool HasFastInitialization => true;

		public async Task<PvpModuleOperationResult> LoadModuleAsync()
		{
			using (StopwatchHelper.Profile($"{_parameters.InfoProvider.Info.Id}: {nameof(LoadModuleAsync)}"))
			{
				var operationResult = await _controller.LoadAsync();
				// Loaded is recorded whatever result the load returned, so a later UnloadModule
				// will still call Unload.
				_state = ModuleState.Loaded;

				// A load that finishes after this controller has stopped reports Canceled instead
				// of the module's own result.
				return IsControllerDead ? PvpModuleOperationResult.Canceled : operationResult;
			}
		}

		public PvpModuleOperationResult UnloadModule()
		{
			using (StopwatchHelper.Profile($"{_parameters.InfoProvider.Info.Id}: {nameof(UnloadModule)}"))
			{
				// Unloading before a load, or a second time, returns Completed without touching
				// the module controller.
				if (_state != ModuleState.Loaded)
					return PvpModuleOperationResult.Completed;

				var operationResult = _controller.Unload();
				_state = ModuleState.Unloaded;

				return operationResult;
			}
		}

		protected override void OnInitialize() {}

		protected override void OnStart()
		{
			using (StopwatchHelper.Profile($"{_parameters.InfoProvider.Info.Id}: Create controller"))
			{
				_container.Update(builder => _parameters.Module.LoadAtBootstrap(builder, _parameters.InfoProvider)); // must load at bootstrap before creating any child container

				_controller = _parameters.ControllerFactory.Create(_container, ViewContext, Canvas);

				AddController(_controller);

				// Created is set only after the child controller exists and has been added.
				_state = ModuleState.Created;
			}
		}

		protected override void OnStop()
		{
		}

		protected override void OnDispose() {}
	}
}
