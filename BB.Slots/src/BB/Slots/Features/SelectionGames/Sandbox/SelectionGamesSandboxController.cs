/*
 * Runs one selection game in isolation against stub services and stub data. OnInitialize opens a
 * child container scope, and the registrator registers stubs for the chosen game index in it.
 * OnStart resolves the games factory from that scope, so it must run after OnInitialize. OnDispose
 * closes the scope.
 */
using BB.Controllers;
using BB.Features.Utils;
using BB.Slots.Features.SelectionGames.Info;
using BB.Slots.Features.SelectionGames.Views;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Ioc;

namespace BB.Slots.Features.SelectionGames.Sandbox
{
	internal class SelectionGamesSandboxController : ControllerWithResultBase
	{
		private const string ScopeName = "SelectionSandbox";

		private readonly int _gameIndex;
		private readonly IContainer _container;
		private readonly ISelectionGamesStubDataProvider _dataProvider;
		private readonly ISelectionGamesStubsRegistrator _registrator;

		private IContainer _sandboxScope;

		public SelectionGamesSandboxController(int gameIndex, IContainer container,
		                                       ISelectionGamesStubDataProvider dataProvider,
		                                       ISelectionGamesStubsRegistrator registrator)
		{
			_gameIndex = gameIndex;
			_container = container;
			_dataProvider = dataProvider;
			_registrator = registrator;
		}

		protected override void OnInitialize()
		{
			_sandboxScope = _container.OpenScope(ScopeName, b => _registrator.RegisterStubs(_gameIndex, b));
		}

		protected override async void OnStart()
		{
			// If no registration matches the stub data, nothing starts. Otherwise the game is
			// added as a child, awaited until it has a result, then removed.
			if (_sandboxScope.Resolve<ISelectionGamesFactory>()
			                 .TryCreateGame(_dataProvider.GetData(_gameIndex), ViewContext, Canvas,
			                                out ControllerWithResultBase<PickGameResultBase> game))
			{
				AddController(game);
				await game.Result;
				RemoveController(game, true);
			}
		}

		protected override void OnStop()
		{
		}

		protected override void OnDispose()
		{
			_sandboxScope.Dispose();
		}
	}
}
