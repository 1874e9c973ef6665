/*
 * Creates the snakes-and-ladders views by loading them as downloadable resources. Each method asks
 * IDicePathResolver for a resource path built from the theme name and, where given, board or scene
 * names. It then loads that path with ICreateResourceCommand, using DownloadSettings.Default and
 * the caller's token, and narrows the result to the requested view interface with
 * AsInterfaceAsync. The factory holds no state besides its two injected services, so the methods
 * can be called in any order and any number of times.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Dice.SnakesAndLadders
{
	internal class SnakesAndLaddersViewsFactory : ISnakesAndLaddersViewsFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;

		private readonly IDicePathResolver _dicePathResolver;

		public SnakesAndLaddersViewsFactory(
			ICreateResourceCommand createResourceCommand,
			IDicePathResolver dicePathResolver)
		{
			_createResourceCommand = createResourceCommand;

			_dicePathResolver = dicePathResolver;
		}

		/// <summary>
		/// The main minigame view's path depends only on the theme name.
		/// </summary>
		public Task<IOperationResult<ISnakesAndLaddersMinigameView>> CreateMinigamePopupViewAsync(
			string themeName,
			CancellationToken token)
		{
			var resourcePath = _dicePathResolver.ResolveMinigameViewPath(themeName);
			var createViewCommandResult = _createResourceCommand.ExecuteAsync<ISnakesAndLaddersMinigameView>(
				resourcePath,
				DownloadSettings.Default,
				token);

			// The task is returned without awaiting, so the caller awaits the load and sees any
			// failure or cancellation there.
			return createViewCommandResult.AsInterfaceAsync<ISnakesAndLaddersMinigameView>();
		}

		/// <summary>
		/// The path depends on both board names, so each pair of current and next boards can
		/// resolve its own transition resource.
		/// </summary>
		public Task<IOperationResult<ISnakesAndLaddersMeepleTransitionView>> CreateTransitionViewAsync(
			string themeName,
			string currentBoardName,
			string nextBoardName,
			CancellationToken token)
		{
			var resourcePath = _dicePathResolver.ResolveTransitionViewPath(
				themeName,
				currentBoardName,
				nextBoardName);

			var createViewCommandResult = _createResourceCommand.ExecuteAsync<ISnakesAndLaddersMeepleTransitionView>(
				resourcePath,
				DownloadSettings.Default,
				token);

			return createViewCommandResult.AsInterfaceAsync<ISnakesAndLaddersMeepleTransitionView>();
		}

		/// <summary>
		/// There is one teleport map per theme; SnakesAndLaddersBoardView hosts it under its
		/// teleport placeholder.
		/// </summary>
		public Task<IOperationResult<ITeleportMapView>> CreateTeleportMapViewAsync(
			string themeName,
			CancellationToken token)
		{
			var resourcePath = _dicePathResolver.ResolveTeleportMapViewPath(themeName);
			var createViewCommandResult = _createResourceCommand.ExecuteAsync<ITeleportMapView>(
				resourcePath,
				DownloadSettings.Default,
				token);

			return createViewCommandResult.AsInterfaceAsync<ITeleportMapView>();
		}

		/// <summary>
		/// Takes the board theme plus a scene name, so different teleports on one board can load
		/// different resources.
		/// </summary>
		public Task<IOperationResult<ITeleportView>> CreateTeleportViewAsync(
			string boardTheme,
			string sceneName,
			CancellationToken token)
		{
			var resourcePath = _dicePathResolver.ResolveTeleportViewPath(boardTheme, sceneName);
			var createViewCommandResult = _createResourceCommand.ExecuteAsync<ITeleportView>(
				resourcePath,
				DownloadSettings.Default,
				token);

			return createViewCommandResult.AsInterfaceAsync<ITeleportView>();
		}
	}
}
