/*
 * Factory that never creates a game: TryCreateGame always sets game to null and returns false, so
 * every lookup fails.
 */
using BB.Controllers;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.SelectionGames.Info
{
	internal class DefaultSelectionGamesFactory : ISelectionGamesFactory
	{
		public bool TryCreateGame(PickGameData data, IViewContext context, ContainerNode canvas,
		                          out ControllerWithResultBase<PickGameResultBase> game)
		{
			game = null;
			return false;
		}
	}
}
