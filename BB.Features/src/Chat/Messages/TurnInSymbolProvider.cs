/*
 * Picks the medal to show for a turn-in level. It uses card medals or puzzle medals depending on
 * the collection type of the last played city, which is read once in the constructor. Load must be
 * called first; until then GetTurnInSymbol returns null.
 */
using System;
using BB.Features.Chat.Messages.Views;
using BB.Features.Chat.Views;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.MonosyneExt;

namespace BB.Features.Chat.Messages
{
	internal class TurnInSymbolProvider : ITurnInSymbolProvider
	{
		private const int MaxPuzzleTurnInId = 4;
		private const int MaxCardTurnInId = 3;

		private readonly IChatViewsFactory _viewsFactory;
		/// <summary>
		/// Stays true when no city has been played (id -1), so card medals are the default.
		/// </summary>
		private readonly bool _isCollectionTypeCard = true;
		private UserMedals _medals;

		public TurnInSymbolProvider(IChatViewsFactory viewsFactory, GameSession gameSession, Func<int, ICityFacade> cityFacadeFactory)
		{
			_viewsFactory = viewsFactory;

			if (gameSession.GameInfo.LastPlayedBingoCityId != -1)
			{
				ICityFacade cityFacade = cityFacadeFactory(gameSession.GameInfo.LastPlayedBingoCityId);
				_isCollectionTypeCard = cityFacade.City.CollectionType == CollectionType.Card;
			}
		}

		public void Load()
		{
			_medals = _viewsFactory.CreateUserMedals();
		}

		public TurnInSymbolWrapper GetTurnInSymbol(int id)
		{
			if (_medals == null)
			{
				return null;
			}

			if (!_isCollectionTypeCard)
			{
				return GetPuzzleTurnInSymbol(id);
			}
			return GetCardsTurnInSymbol(id);
		}

		public void Dispose()
		{
			_medals.DisposeIfNotNull();
		}

		/// <summary>
		/// Levels 1 to 3 map to bronze, silver and gold. Any higher level shows the gold-complete
		/// medal with levelId minus 2 as the second value, so level 4 gives 2 and level 6 gives 4.
		/// Zero and negative levels give null.
		/// </summary>
		private TurnInSymbolWrapper GetCardsTurnInSymbol(int levelId)
		{
			switch (levelId)
			{
				case 1:
					return new TurnInSymbolWrapper(_medals.GetBronze(), 0);
				case 2:
					return new TurnInSymbolWrapper(_medals.GetSilver(), 0);
				case 3:
					return new TurnInSymbolWrapper(_medals.GetGold(), 0);
				default:
					if (levelId > MaxCardTurnInId)
					{
						return new TurnInSymbolWrapper(_medals.GetGoldComplete(), levelId - 2);
					}
					// Not set turn-in level equals zero
					return null;
			}
		}

		/// <summary>
		/// Levels 1 to 4 each take the puzzle medal of that number. Above 4, the gold-complete
		/// medal is used with levelId minus 3, so level 5 gives 2, the same value card level 4
		/// gives.
		/// </summary>
		private TurnInSymbolWrapper GetPuzzleTurnInSymbol(int levelId)
		{
			if (levelId > 0 && levelId <= MaxPuzzleTurnInId)
			{
				return new TurnInSymbolWrapper(_medals.GetPuzzle(levelId), 0);
			}
			// Not set turn-in level equals zero
			if (levelId <= MaxPuzzleTurnInId)
			{
				return null;
			}
			return new TurnInSymbolWrapper(_medals.GetGoldComplete(), levelId - 3);
		}
	}
}
