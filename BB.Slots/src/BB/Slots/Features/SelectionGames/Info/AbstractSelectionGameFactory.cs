/*
 * Chooses and builds the controller for a pick game from a list of registrations that subclasses
 * fill in. On the first TryCreateGame call the list is empty, so RegisterGames runs, and the
 * subclass calls RegisterSelectionGame for each game there. RegisterGames runs again on later
 * calls for as long as the list stays empty. Registrations are then tested in the order they were
 * added, and the first match creates the controller.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Controllers;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.SelectionGames.Controllers;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.SelectionGames.Info
{
	internal abstract class AbstractSelectionGameFactory : ISelectionGamesFactory
	{
		private readonly ISlotUserSession _slotSession;
		private readonly IControllerFactory _controllerFactory;

		protected readonly List<SelectionGameRegistration> Registrations;

		protected AbstractSelectionGameFactory(ISlotUserSession slotSession, IControllerFactory controllerFactory)
		{
			_slotSession = slotSession;
			_controllerFactory = controllerFactory;
			Registrations = new List<SelectionGameRegistration>();
		}

		public bool TryCreateGame(PickGameData data, IViewContext context, ContainerNode canvas,
		                          out ControllerWithResultBase<PickGameResultBase> game)
		{
			if (Registrations.IsNullOrEmpty())
			{
				RegisterGames();
			}

			var miniGameData = data as BB.Slots.Features.PickGames.MiniGame.Common.IMiniPickGameData;
			// Data that is not mini-game data is matched as game index 0.
			var gameIndex = miniGameData != null ? miniGameData.Frame.ScatterState.BonusGameIndex : 0;

			// First match wins. The data must be of the registration's type, its CityId must be 0
			// (any city) or the session's current city, and its GameIndex must equal the bonus
			// game index. Example: a registration with city 0 and index 1 matches mini-game data
			// whose BonusGameIndex is 1, in any city.
			var registration = Registrations.FirstOrDefault(r =>
			                                                {
				                                                if (r.MatchesData(data))
				                                                {
					                                                return (r.CityId == 0 || r.CityId == _slotSession.CityId) &&
					                                                       r.GameIndex == gameIndex;
				                                                }

				                                                return false;
			                                                });

			if (registration != null)
			{
				game = registration.CreateGame(data, _controllerFactory, context, canvas);

				return true;
			}

			game = null;
			return false;
		}

		protected abstract void RegisterGames();

		protected void
			RegisterSelectionGame<TGame, TData>(SlotModule module, int cityId = 0, int gameIndex = 0)
			where TGame : ControllerWithResultBase<PickGameResultBase>
			where TData : IPickGameData
		{
			// The session city is read here, at registration time, and is later passed on in the
			// created game's params.
			Registrations.Add(new SelectionGameRegistration<TData, TGame>(cityId, gameIndex, _slotSession.CityId, module));
		}
	}
}
