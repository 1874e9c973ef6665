/*
 * Stores badge data per dock item under a key made of the item type followed by the id. It raises
 * Updated through the game thread environment after every store and after each removal that
 * actually deletes an entry. A read never fails: a missing key returns a new default model with no
 * badge. The int and string overloads produce the same key, so id 5 and "5" name one entry.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedDocks.Models;
using Monosyne.Threading;

namespace BB.Features.FeaturedDocks
{
	internal class FeaturedDocksBadgeDataRepository : IFeaturedDocksBadgeDataRepository
	{
		private readonly IThreadEnvironment _gameThreadEnvironment;

		private readonly Dictionary<string, FeaturedDocksDataModel> _itemTypeDataModels;

		/// <summary>
		/// The empty delegate lets Updated be raised without a null check.
		/// </summary>
		public event Action Updated = delegate { };

		public FeaturedDocksBadgeDataRepository(IThreadEnvironment gameThreadEnvironment)
		{
			_gameThreadEnvironment = gameThreadEnvironment;
			_itemTypeDataModels = new Dictionary<string, FeaturedDocksDataModel>();
		}

		public void Update(ItemType type, int id, FeaturedDocksDataModel dataModel)
		{
			UpdateInternal(type, id.ToString(), dataModel);
		}

		public void Update(ItemType type, string id, FeaturedDocksDataModel dataModel)
		{
			UpdateInternal(type, id, dataModel);
		}

		public FeaturedDocksDataModel Get(ItemType type, int id)
		{
			return GetInternal(type, id.ToString());
		}

		public FeaturedDocksDataModel Get(ItemType type, string id)
		{
			return GetInternal(type, id);
		}

		public void Remove(ItemType type, int id)
		{
			RemoveInternal(type, id.ToString());
		}

		public void Remove(ItemType type, string id)
		{
			RemoveInternal(type, id);
		}

		#region Private methods

		private void UpdateInternal(ItemType type, string id, FeaturedDocksDataModel dataModel)
		{
			var key = GetKey(type, id);

			// Overwrites any existing entry, and Updated fires even when the model is unchanged.
			_itemTypeDataModels[key] = dataModel;

			// The notification is handed to the game thread environment instead of being raised
			// inline.
			_gameThreadEnvironment.MarshalAsync(() =>
			{
				Updated();
			});
		}

		private FeaturedDocksDataModel GetInternal(ItemType type, string id)
		{
			var key = GetKey(type, id);

			if (!_itemTypeDataModels.TryGetValue(key, out var dataModel))
			{
				return CreateDefaultModel();
			}

			return dataModel;
		}

		private void RemoveInternal(ItemType type, string id)
		{
			var key = GetKey(type, id);

			// Updated fires only when an entry was actually removed.
			if (_itemTypeDataModels.Remove(key))
			{
				_gameThreadEnvironment.MarshalAsync(() =>
				{
					Updated();
				});
			}
		}

		private static FeaturedDocksDataModel CreateDefaultModel()
		{
			// Each miss builds a fresh model, so repeated reads of a missing key return different
			// instances.
			return new FeaturedDocksDataModel(CardInfo.BadgeType.None, null, null, null, null, null,
				CardInfo.BadgeState.Default, null, null, null);
		}

		private static string GetKey(ItemType type, string id)
		{
			return $"{type}{id}";
		}

		#endregion
	}
}
