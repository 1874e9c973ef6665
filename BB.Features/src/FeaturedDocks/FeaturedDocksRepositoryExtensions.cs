/*
 * Extension helpers that each change one field of a badge data record. Each one reads the record
 * with Get, compares the field with the new value, and calls Update only when it differs, so
 * repeating a value writes nothing. Records are addressed by item type plus an int id, or a string
 * id in one overload.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.FeaturedDocks
{
	public static class FeaturedDocksRepositoryExtensions
	{
		public static void UpdateCounter(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, int counter)
		{
			var data = repository.Get(type, id);
			if (counter != data.Counter)
			{
				data.Counter = counter;
				repository.Update(type, id, data);
			}
		}
		
		public static void UpdateAdditionalItemType(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, int? additionalItemType)
		{
			var data = repository.Get(type, id);
			if (additionalItemType != data.AdditionalItemType)
			{
				data.AdditionalItemType = additionalItemType;
				repository.Update(type, id, data);
			}
		}

		public static void UpdateBadgeType(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, CardInfo.BadgeType badgeType)
		{
			var data = repository.Get(type, id);
			if (badgeType != data.BadgeType)
			{
				data.BadgeType = badgeType;
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// Same as the int overload, but it looks the record up by a string id.
		/// </summary>
		public static void UpdateBadgeType(this IFeaturedDocksBadgeDataRepository repository, ItemType type, string id, CardInfo.BadgeType badgeType)
		{
			var data = repository.Get(type, id);
			if (badgeType != data.BadgeType)
			{
				data.BadgeType = badgeType;
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// Does nothing when the record has no bonus model. The timer end time only counts while
		/// the bonus is unavailable. For example, available=true with a new end time but an
		/// unchanged flag causes no update. A replacement model carries over the existing TierId.
		/// </summary>
		public static void UpdateBonusAvailability(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, bool available, System.DateTime timerEndTime)
		{
			var data = repository.Get(type, id);
			var bonusModel = data.Bonus;
			if (bonusModel != null && (bonusModel.Available != available || (!available && bonusModel.TimerEndTime != timerEndTime)))
			{
				data.Bonus = new FeaturedDocksBonusModel(available, timerEndTime, bonusModel.TierId);
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// A stored null status is always replaced, even when the new status is also null.
		/// Otherwise the model's Equals decides whether to write.
		/// </summary>
		public static void UpdateGardenStatus(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, ChefGardenStatusModel gardenStatus)
		{
			var data = repository.Get(type, id);
			if (data.GardenStatus == null || !data.GardenStatus.Equals(gardenStatus))
			{
				data.GardenStatus = gardenStatus;
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// Same rule as the garden status: a null stored value always triggers a write, and
		/// otherwise Equals decides.
		/// </summary>
		public static void UpdateChefMissionStatus(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, ChefMissionModel missionStatus)
		{
			var data = repository.Get(type, id);
			if (data.ChefMissionStatus == null || !data.ChefMissionStatus.Equals(missionStatus))
			{
				data.ChefMissionStatus = missionStatus;
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// The badge state is written only together with a changed progress value. A new badge
		/// state with the same progress is ignored.
		/// </summary>
		public static void UpdateProgressBar(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, int progressValue, CardInfo.BadgeState badgeState)
		{
			var data = repository.Get(type, id);
			if (progressValue != data.ProgressBar)
			{
				data.ProgressBar = progressValue;
				data.BadgeState = badgeState;
				repository.Update(type, id, data);
			}
		}

		public static void UpdateCurrentMission(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, int currentMission)
		{
			var data = repository.Get(type, id);
			if (currentMission != data.CurrentMission)
			{
				data.CurrentMission = currentMission;
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// The comparison uses IsLevelAvailable, but only BadgeState is assigned:
		/// AvailableForChange when available, Collect otherwise.
		/// </summary>
		public static void UpdateLevelAvailability(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, bool isLevelAvailable)
		{
			var data = repository.Get(type, id);
			if (data.IsLevelAvailable != isLevelAvailable)
			{
				data.BadgeState = isLevelAvailable ? CardInfo.BadgeState.AvailableForChange : CardInfo.BadgeState.Collect;
				repository.Update(type, id, data);
			}
		}

		/// <summary>
		/// A missing counter gives 0 and false. A stored value gives that value and true.
		/// </summary>
		public static bool TryGetCounter(this IFeaturedDocksBadgeDataRepository repository, ItemType type, int id, out int counter)
		{
			var data = repository.Get(type, id);
			counter = data.Counter ?? 0;
			return data.Counter.HasValue;
		}
	}
}
