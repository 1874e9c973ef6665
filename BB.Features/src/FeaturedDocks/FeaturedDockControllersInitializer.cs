/*
 * Creates the collapsed and expanded dock controllers through the create-controller command and
 * attaches completed ones to the parent. The expanded dock is attached at most once: a one-slot
 * semaphore lets callers through one at a time, and a flag records success. When cancellation is
 * requested during creation, a completed controller is disposed instead of attached.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.City.Models;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedDocks
{
	public class FeaturedDockControllersInitializer : IFeaturedDockControllersInitializer
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		/// <summary>
		/// Has a single slot, so a second caller waits for the first to finish and then finds the
		/// flag set.
		/// </summary>
		private readonly SemaphoreSlim _lockExpandedDock = new SemaphoreSlim(1);
		private bool _expandedDockCreated;

		public FeaturedDockControllersInitializer(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		#region Public methods

		public async Task InitializeCollapsedDockAsync(Controllers.ControllerBase parentController, CityType cityType,
			CancellationToken token)
		{
			var result = await CreateControllerAsync<CollapsedFeaturedDockController>(parentController, cityType);

			// This is checked after the await because creation receives the parent's stop token,
			// not this token.
			if (token.IsCancellationRequested)
			{
				result.DisposeIfCompleted();
				return;
			}

			if (result.IsCompleted)
			{
				parentController.AddController(result.Result);
			}
		}

		public async Task TryInitializeExpandedDockAsync(Controllers.ControllerBase parentController, CityType cityType,
			CancellationToken token)
		{
			using (await _lockExpandedDock.LockSafeAsync(token))
			{
				if (token.IsCancellationRequested || _expandedDockCreated)
					return;

				var result = await CreateControllerAsync<ExpandedFeaturedDockController>(parentController, cityType);

				if (token.IsCancellationRequested)
				{
					result.DisposeIfCompleted();
					return;
				}

				if (result.IsCompleted)
				{
					parentController.AddController(result.Result);
					// The flag is set only on success, so a failed or cancelled attempt leaves
					// room for a later retry.
					_expandedDockCreated = true;
				}
			}
		}

		#endregion

		public bool IsExpandedDockInitialized => _expandedDockCreated;

		#region Private methods

		private Task<OperationResult<TController>> CreateControllerAsync<TController>(Controllers.ControllerBase parentController,
			CityType cityType) where TController : Controllers.ControllerBase
		{
			// The new controller gets the city type through the parameters object, and takes its
			// view context and stop token from the parent.
			return _createControllerCommand.CreateControllerAsync<TController, FeaturedDockControllerParameters>(
				new FeaturedDockControllerParameters(cityType),
				null,
				parentController.ViewContext,
				null,
				null,
				parentController.StopToken);
		}
		#endregion
	}
}
