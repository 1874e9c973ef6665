/*
 * Wraps one milestone, joining its static definition from the repository with its mutable progress
 * data from the session, and answers questions about rewards and objectives. Objective models live
 * in the MilestoneData.Objectives dictionary, so the mark-as-collected and mark-as-viewed methods
 * change that data in place. An objective is pending once reached but not yet collected, and
 * GetGrandRewards sums all objective rewards into a new list.
 */
using System.Collections.Generic;
using System.Linq;

using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.MapMilestones
{
	public class MapMilestoneFacade : IMapMilestoneFacade
	{
		private readonly IStaticDataRepository _staticDataRepository;
		private readonly GameSession _gameSession;

		public MapMilestoneFacade(int milestoneId, GameSession gameSession, IStaticDataRepository staticDataRepository, IMapMilestoneDataProvider mapMilestoneDataProvider)
		{
			_gameSession = gameSession;
			_staticDataRepository = staticDataRepository;
			MilestoneId = milestoneId;
			MilestoneData = mapMilestoneDataProvider.GetData(MilestoneId);
			MilestoneName = _staticDataRepository.MapMilestones[MilestoneId].name;
		}

		public int MilestoneId { get; }
		public string MilestoneName { get; }
		public MapMilestoneData MilestoneData { get; }
		public Dictionary<int, MapMilestoneObjectiveModel> Objectives => MilestoneData.Objectives;
		public bool HasPendingObjectives => GetPendingObjectives().Any();
		/// <summary>
		/// True for a milestone with no objectives, since All over an empty set is true.
		/// </summary>
		public bool AllObjectiveRewardsCollected => Objectives.Values.All(o => o.IsCollected);

		public MapMilestoneProgressInfo GetInfo()
		{
			// Builds a fresh snapshot from the static definition, the live data and current star
			// counts for the milestone's cities.
			MapMilestoneDto milestoneStaticDto = _staticDataRepository.MapMilestones[MilestoneId];
			Dictionary<int, int> cityStarsDictionary = GetCityStars(milestoneStaticDto.cities);
			return new MapMilestoneProgressInfo(milestoneStaticDto, MilestoneData, cityStarsDictionary);
		}

		/// <summary>
		/// Merges rewards by type across all objectives in dictionary order. Daily credits and
		/// coins merge only when their expiration days match, and a missing value differs from an
		/// explicit one; e.g. coins 10 (7 days), 5 (7 days) and 3 (no options) give two entries, 15
		/// and 3.
		/// </summary>
		public IReadOnlyList<RewardModel> GetGrandRewards()
		{
			List<RewardModel> grandRewards = new List<RewardModel>();
			foreach (RewardModel reward in MilestoneData.Objectives.Values.SelectMany(x => x.Rewards))
			{
				if (grandRewards.Any(x => x.Type == reward.Type))
				{
					if (reward.Type.In(RewardType.DailyCredits, RewardType.DailyCoins))
					{
						RewardModel grandReward = grandRewards.FirstOrDefault(x =>
						                                                      {
							                                                      if (x.Type == reward.Type)
							                                                      {
								                                                      int? oex1 = reward.Options?.ExpirationDays;
								                                                      int? oex2 = x.Options?.ExpirationDays;
																					  
								                                                      return oex1.GetValueOrDefault() == oex2.GetValueOrDefault() && oex1.HasValue == oex2.HasValue;
							                                                      }
							                                                      return false;
						                                                      });
						if (grandReward != null)
						{
							grandReward.Amount += reward.Amount;
						}
						else
						{
							grandRewards.Add(GetGrandRewardCopy(reward));
						}
					}
					else
					{
						// Every other type is added into the single entry that already holds that
						// type.
						grandRewards.First(x => x.Type == reward.Type).Amount += reward.Amount;
					}
				}
				else
				{
					grandRewards.Add(GetGrandRewardCopy(reward));
				}
			}

			return grandRewards;
		}

		/// <summary>
		/// Each id must be a key of Objectives, or the dictionary indexer throws
		/// KeyNotFoundException partway through, leaving earlier ids already marked.
		/// </summary>
		public void SetObjectiveRewardsCollected(int[] objectiveIds)
		{
			foreach (int objectiveId in objectiveIds)
			{
				Objectives[objectiveId].IsCollected = true;
			}
		}

		public void SetObjectivesViewed(int[] objectiveIds)
		{
			foreach (int objectiveId in objectiveIds)
			{
				Objectives[objectiveId].IsViewed = true;
			}
		}

		public int[] GetPendingObjectiveIds()
		{
			return GetPendingObjectives().Select(o => o.ObjectiveId).ToArray();
		}

		public IReadOnlyList<MapMilestoneObjectiveModel> GetOrderedObjectives()
		{
			// Ascending by RequiredProgress, which is the order in which growing progress reaches
			// the objectives.
			return MilestoneData.Objectives.OrderBy(x => x.Value.RequiredProgress).Select(x => x.Value).ToArray();
		}

		private IEnumerable<MapMilestoneObjectiveModel> GetPendingObjectives()
		{
			// Pending means not collected and RequiredProgress at most CurrentProgress; with
			// progress 50, an uncollected objective needing 40 is pending, while one needing 60 or
			// one already collected is not.
			return MilestoneData.Objectives.Values.Where(m => !(m.IsCollected || m.RequiredProgress > MilestoneData.CurrentProgress));
		}

		/// <summary>
		/// A city with no entry in the session's stars progress gets 0 stars; StarsAmount is cast
		/// to int.
		/// </summary>
		private Dictionary<int, int> GetCityStars(int[] cityIds)
		{
			Dictionary<int, int> cityStars = new Dictionary<int, int>(cityIds.Length);
			foreach (int cityId in cityIds)
			{
				int starsAmount = 0;
				if (_gameSession.GameInfo.StarsProgress.TryGetValue(cityId, out StarsProgressItem starsProgress))
				{
					starsAmount = (int)starsProgress.StarsAmount;
				}

				cityStars[cityId] = starsAmount;
			}

			return cityStars;
		}

		/// <summary>
		/// Copies type, amount and expiration, so that summing into grand rewards never changes the
		/// RewardModel instances owned by the objectives.
		/// </summary>
		private static RewardModel GetGrandRewardCopy(RewardModel reward)
		{
			RewardModel copy = new RewardModel
			{
				Type = reward.Type,
				Amount = reward.Amount
			};
			if (reward.Options != null)
			{
				copy.Options = new RewardOptionsModel
				{
					ExpirationDays = reward.Options.ExpirationDays
				};
			}

			return copy;
		}
	}
}
