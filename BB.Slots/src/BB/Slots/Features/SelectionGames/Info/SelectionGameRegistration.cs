/*
 * Registration entries that tie a pick data type to the controller type built for it. The abstract
 * base holds the CityId and GameIndex filters that AbstractSelectionGameFactory matches against.
 * The generic subclass adds the type test in MatchesData and builds the controller in CreateGame.
 */
using BB.Controllers;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.SelectionGames.Controllers;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.SelectionGames.Info
{
	internal class
		SelectionGameRegistration<TData, TGame> : SelectionGameRegistration where TData : IPickGameData
	                                                                    where TGame :
	                                                                    ControllerWithResultBase<PickGameResultBase>
	{
		/// <summary>
		/// City the session was in when the entry was registered. The base CityId filter may be 0,
		/// but this value is the one given to the game's params.
		/// </summary>
		private readonly int _currentCityId;
		private readonly SlotModule _module;

		public SelectionGameRegistration(int cityId, int gameIndex, int currentCityId, SlotModule module) : base(cityId,
			gameIndex)
		{
			_currentCityId = currentCityId;
			_module = module;
		}

		public override ControllerWithResultBase<PickGameResultBase> CreateGame(PickGameData data,
		                                                                        IControllerFactory factory,
		                                                                        IViewContext viewContext,
		                                                                        ContainerNode canvas)
		{
			// IsRestore is set from the data's runtime type: PickGameRestoreData gives true, and
			// any other data gives false.
			var parameters = new SelectionGameParams
			{
				Data = data,
				GameIndex = GameIndex,
				Module = _module,
				IsRestore = data is PickGameRestoreData,
				CityId = _currentCityId
			};

			// The controller is created through the factory with these params, then given the view
			// context and canvas before Build returns it.
			return factory.CreateEx<TGame, SelectionGameParams>(parameters, null)
			              .WithContext(viewContext)
			              .WithCanvas(canvas)
			              .Build();
		}

		public override bool MatchesData(PickGameData data)
		{
			return data is TData;
		}
	}

	internal abstract class SelectionGameRegistration
	{
		public readonly int CityId;
		public readonly int GameIndex;

		public abstract ControllerWithResultBase<PickGameResultBase> CreateGame(PickGameData data,
		                                                                        IControllerFactory controllerFactory,
		                                                                        IViewContext viewContext,
		                                                                        ContainerNode canvas);

		public abstract bool MatchesData(PickGameData data);

		protected SelectionGameRegistration(int cityId, int gameIndex)
		{
			CityId = cityId;
			GameIndex = gameIndex;
		}
	}
}
