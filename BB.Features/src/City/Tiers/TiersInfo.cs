/*
 * Gives access to one city's tiers, built once in the constructor from the city model, the
 * session's collection for that city and the tiers factory. The current tier follows the city's
 * recorded completion count: one past that count, capped at the highest tier number.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.City.Tiers
{
	public class TiersInfo : ITiersInfo
	{
		private readonly GameSession _gameSession;
		private readonly CityModel _cityModel;
		private readonly Collection _collectionStorage;
		
		private readonly IReadOnlyDictionary<int, ITier> _tiers;

		public TiersInfo(int cityId, GameSession gameSession, ICitiesRepository citiesRepository,
			ITiersFactory tiersFactory)
		{
			_gameSession = gameSession;
			_cityModel = citiesRepository.Get(cityId);
			_collectionStorage = gameSession.Collections[cityId];
			_tiers = tiersFactory.Create(_cityModel,
				_collectionStorage.Items.SortCollectionItems(_cityModel.CollectionType).ToList(), gameSession);
		}

		public bool HasMultipleCollections => _collectionStorage.TierCollections.Count > 1;

		public bool AllTiersCompleted
		{
			get
			{
				var completedCitiesCount = _gameSession.GameInfo.CitiesCompleted.GetWithDefault(_cityModel.Id);
				// Three completions are needed when there is more than one tier collection, and
				// one otherwise.
				return HasMultipleCollections ? completedCitiesCount >= 3 : completedCitiesCount >= 1;
			}
		}

		public ITier GetCurrentTier()
		{
			int tierNumber = GetCurrentTierNumber();
			// The indexer throws if no tier has the computed number.
			return _tiers[tierNumber];
		}

		public ITier GetTier(int tierNumber)
		{
			return _tiers[tierNumber];
		}

		public ITier GetPreviousTier(ITier currentTier)
		{
			// Returns null for the lowest tier.
			return _tiers.Values.FirstOrDefault(x => x.Number == currentTier.Number - 1);
		}

		public IReadOnlyList<ITier> GetAllTiers()
		{
			return _tiers.Select(x=> x.Value).ToList();
		}

		public bool AllCollectionTiersCompleted()
		{
			return _collectionStorage.Items.All(x => x.IsCollected);
		}

		public void ActualizeCollectionItem(int id, int amount)
		{
			var item = _collectionStorage.Items.FirstOrDefault(i => i.Id == id);
			// Unknown ids are ignored.
			if (item == null)
				return;
			
			item.Actualize(amount);
		}

		public int GetCompletedTiersCount()
		{
			return _gameSession.GameInfo.CitiesCompleted.GetWithDefault(_cityModel.Id);
		}

		/// <summary>
		/// Tier numbers count from Bronze. The city tier goes on past the collections' tiers (Gold
		/// Plus once every tier is completed); the collection tier stops at the last tier.
		/// </summary>
		public CityTierInfo GetCityTierInfo()
		{
			int completedCitiesCount = GetCompletedTiersCount();
			int currentCityTier = System.Math.Min(completedCitiesCount + 1, (int)CityTier.GoldPlus);
			// Example: 5 completions with tiers 1 to 3 give a last completed collection tier of 3,
			// and a city tier of 6 or GoldPlus, whichever is lower.
			int lastCompletedCollectionTier = System.Math.Min(completedCitiesCount, _tiers.Keys.Max());
			return new CityTierInfo((CityTier)currentCityTier, (CityTier)GetCurrentTierNumber(),
				(CityTier)lastCompletedCollectionTier, completedCitiesCount);
		}

		private int GetCurrentTierNumber()
		{
			int completedCitiesCount = _gameSession.GameInfo.CitiesCompleted.GetWithDefault(_cityModel.Id);
			if (completedCitiesCount < _tiers.Keys.Max())
			{
				// Example: with tiers 1 to 3, 1 completion gives tier 2, and 3 or more completions
				// give 3.
				return completedCitiesCount + 1;
			}

			return _tiers.Keys.Max();
		}
	}
}
