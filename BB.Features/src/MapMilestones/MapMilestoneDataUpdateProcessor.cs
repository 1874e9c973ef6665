/*
 * Applies milestone changes to the milestone data reached through the data facade and announces
 * each one as an event. Every mutating method resolves the milestone through
 * IMapMilestonesDataFacade, returns quietly if it is unknown, writes the new value, logs it, then
 * raises a specific event followed by MilestoneUpdated. Calls that would leave a value as it was
 * raise nothing.
 */
using System;

using BB.Features.MapMilestones.Models;

using XLog;

namespace BB.Features.MapMilestones
{
	public class MapMilestoneDataUpdateProcessor : IMapMilestoneEventProducer, IMapMilestoneEventDispatcher
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(MapMilestoneDataUpdateProcessor));

		private readonly IMapMilestonesDataFacade _mapMilestonesDataFacade;

		/// <summary>
		/// Each event starts with an empty handler, so the methods below can invoke it without a
		/// null check even when nothing is subscribed.
		/// </summary>
		public event Action<int, int> ObjectiveCompleted = (a,b) => {};
		public event Action<int, long> ProgressAdded = (a,b) => {};
		public event Action<int, MapMilestoneObjectiveType> ObjectiveChanged = (a,b) => {};
		public event Action<int, int> MilestoneUnlocked = (a,b) => {};
		public event Action<int> MilestoneCompleted = (a) => {};
		public event Action<int> MilestoneUpdated = (a) => {};

		public MapMilestoneDataUpdateProcessor(IMapMilestonesDataFacade mapMilestonesDataFacade)
		{
			_mapMilestonesDataFacade = mapMilestonesDataFacade;
		}

		public void UnlockMilestone(int milestoneId, int cityId)
		{
			// Events fire only if ChangeState actually moved the state, so unlocking an already
			// unlocked milestone is silent; the city id is only passed on to listeners.
			if (ChangeState(milestoneId, MapMilestoneState.Unlocked))
			{
				MilestoneUnlocked(milestoneId, cityId);
				MilestoneUpdated(milestoneId);
			}
		}

		public void CompleteMilestone(int milestoneId)
		{
			if (ChangeState(milestoneId, MapMilestoneState.Completed))
			{
				MilestoneCompleted(milestoneId);
				MilestoneUpdated(milestoneId);
			}
		}

		/// <summary>
		/// Only raises events; nothing is written to the objective model here, and an objective
		/// whose milestone cannot be resolved is ignored.
		/// </summary>
		public void CompleteObjective(int objectiveId)
		{
			if (!_mapMilestonesDataFacade.IsMilestoneIdAvailableByObjectiveId(objectiveId))
			{
				return;
			}

			int milestoneId = _mapMilestonesDataFacade.GetMilestoneIdByObjectiveId(objectiveId);
			Log.Info($"Milestone[{milestoneId} objective[{objectiveId}] completed");
			ObjectiveCompleted(milestoneId, objectiveId);
			MilestoneUpdated(milestoneId);
		}

		public void AddProgress(int milestoneId, long amount)
		{
			// Zero or negative amounts leave progress untouched and only log a warning; both 0 and
			// -5 reach the warning.
			if (amount > 0)
			{
				if (!_mapMilestonesDataFacade.TryGetMilestoneFacade(milestoneId, out IMapMilestoneFacade facade))
				{
					return;
				}

				facade.MilestoneData.CurrentProgress += amount;
				Log.Info($"Milestone[{milestoneId}] progress[{amount}] added");
				ProgressAdded(milestoneId, amount);
				MilestoneUpdated(milestoneId);
				return;
			}
			Log.Warn($"Tried to add zero progress to milestone[{milestoneId}]");
		}

		public void ChangeObjective(int milestoneId, MapMilestoneObjectiveType type)
		{
			if (!_mapMilestonesDataFacade.TryGetMilestoneFacade(milestoneId, out IMapMilestoneFacade facade))
			{
				return;
			}

			if (facade.MilestoneData.ObjectiveType != type)
			{
				facade.MilestoneData.ObjectiveType = type;
				Log.Info($"Milestone[{milestoneId}] objective type changed to [{type}]");
				ObjectiveChanged(milestoneId, type);
				MilestoneUpdated(milestoneId);
			}
		}

		public void UpdateMilestone(int milestoneId)
		{
			MilestoneUpdated(milestoneId);
		}

		/// <summary>
		/// Returns true only when the milestone exists and its state differed from the target,
		/// after writing the new state; callers use this to decide whether to raise events.
		/// </summary>
		private bool ChangeState(int milestoneId, MapMilestoneState state)
		{
			if (!_mapMilestonesDataFacade.TryGetMilestoneFacade(milestoneId, out IMapMilestoneFacade facade))
			{
				return false;
			}

			MapMilestoneState current = facade.MilestoneData.State;
			if (current != state)
			{
				facade.MilestoneData.State = state;
				Log.Info($"Milestone[{milestoneId}] state changed form [{current}] to [{state}]");
				return true;
			}

			return false;
		}
	}
}
