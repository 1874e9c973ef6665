/*
 * Runs a save-up game through one controller lifetime. OnStart loads the game data and checks that
 * the game is still active. It then awaits the game inside a named child container scope that the
 * subclass configures. Once the game returns and the scope is disposed, a live controller requests
 * the closing features and completes with them. The sealed empty hooks stop subclasses from
 * overriding initialize, stop or dispose.
 */
using System;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using Ioc;

namespace BB.Features.SaveUpGame
{
	public abstract class SaveUpScopedControllerBase : SaveUpControllerBase
	{
		private readonly IContainer _container;

		protected abstract string ScopeName { get; }

		protected abstract void UpdateScope(ContainerBuilder builder);

		protected abstract Task<IOperationResult<FeatureModel[]>> TriggerGameClosedAsync();

		protected abstract Task RunGameAsync(IContainer container);

		protected abstract Task TriggerGameInactiveAsync();

		protected abstract bool IsGameActive();

		protected abstract Task<bool> TryGetGameDataAsync();

		protected SaveUpScopedControllerBase(SaveUpControllerParameters parameters, IContainer container)
			: base(parameters)
		{
			_container = container;
		}

		protected override async void OnStart()
		{
			SaveUpControllerResult result = SaveUpControllerResult.Empty;
			try
			{
				if (!await TryGetGameDataAsync())
				{
					Cancel();
					return;
				}
				if (!IsGameActive())
				{
					await TriggerGameInactiveAsync();
					Cancel();
					return;
				}
				if (IsControllerDead)
				{
					Cancel();
					return;
				}
				// The scope is disposed as soon as RunGameAsync finishes, before the closing
				// features are requested.
				using (IContainer container = _container.OpenScope(ScopeName, UpdateScope))
				{
					await RunGameAsync(container);
				}
				result = SaveUpControllerResult.Empty;
				if (IsControllerAlive)
				{
					IOperationResult<FeatureModel[]> featuresOperation = await TriggerGameClosedAsync();
					if (featuresOperation.IsCompleted)
					{
						result = new SaveUpControllerResult(featuresOperation.Result);
					}
				}
				Complete(result);
			}
			catch (Exception exception)
			{
				// OnStart is async void, so this catch is where a failure in any step above
				// reaches the controller.
				Fail(exception);
			}
		}

		protected sealed override void OnInitialize()
		{
		}

		protected sealed override void OnStop()
		{
		}

		protected sealed override void OnDispose()
		{
		}
	}
}
