/*
 * Answers questions about the player's map milestones by reading the session's milestone
 * dictionary, which is keyed by milestone id and holds state, progress and objectives, together
 * with the static milestone sequence. Lookups by objective id scan every milestone for one whose
 * objectives contain that id. A milestone facade comes from the injected factory only after both
 * session data and static data know the milestone. Milestones are ranked by their position in the
 * static sequence, and rewards by the settings' display sequence. Nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.MapMilestones
{
    public class MapMilestonesDataFacade : IMapMilestonesDataFacade
    {
        private readonly Func<int, IMapMilestoneFacade> _milestoneFacadeFactory;
        private readonly GameSession _gameSession;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IMapMilestoneFeatureSettings _mapMilestoneFeatureSettings;

        public MapMilestonesDataFacade(GameSession gameSession,
            Func<int, IMapMilestoneFacade> milestoneFacadeFactory,
            IStaticDataRepository staticDataRepository,
            IMapMilestoneFeatureSettings mapMilestoneFeatureSettings)
        {
            _gameSession = gameSession;
            _milestoneFacadeFactory = milestoneFacadeFactory;
            _staticDataRepository = staticDataRepository;
            _mapMilestoneFeatureSettings = mapMilestoneFeatureSettings;
        }

        public bool HasMilestones => _gameSession.GameInfo.MapMilestonesData.Any();

        public bool TryGetMilestoneFacade(int milestoneId, out IMapMilestoneFacade facade)
        {
            if (IsMilestoneDataAvailable(milestoneId))
            {
                facade = _milestoneFacadeFactory(milestoneId);
                return true;
            }
            facade = null;
            return false;
        }

        /// <summary>
        /// First throws InvalidOperationException when no milestone holds the objective, so callers
        /// check IsMilestoneIdAvailableByObjectiveId first, as TryGetMilestoneFacadeByObjectiveId
        /// does. If several milestones share an objective id, the first in dictionary enumeration
        /// order wins.
        /// </summary>
        public int GetMilestoneIdByObjectiveId(int objectiveId) 
            => _gameSession.GameInfo.MapMilestonesData.First(m => m.Value.Objectives.ContainsKey(objectiveId)).Key;

        public bool IsMilestoneIdAvailableByObjectiveId(int objectiveId) 
            => _gameSession.GameInfo.MapMilestonesData.Any(m => m.Value.Objectives.ContainsKey(objectiveId));

        /// <summary>
        /// Returns false both when no milestone holds the objective and when the holding milestone
        /// has no static data.
        /// </summary>
        public bool TryGetMilestoneFacadeByObjectiveId(int objectiveId, out IMapMilestoneFacade facade)
        {
            if (IsMilestoneIdAvailableByObjectiveId(objectiveId))
            {
                var milestoneId = GetMilestoneIdByObjectiveId(objectiveId);
                if (TryGetMilestoneFacade(milestoneId, out var facadeVal))
                {
                    facade = facadeVal;
                    return true;
                }
            }
            facade = null;
            return false;
        }

        /// <summary>
        /// Yields at most one objective per unlocked milestone, in sequence order: the highest Type
        /// among objectives not viewed, not collected and whose required progress is reached.
        /// Example: at progress 50, objectives requiring 30 and 60 leave only the first eligible.
        /// The iterator is lazy, so it reads fresh session data on each enumeration.
        /// </summary>
        public IEnumerable<int> GetObjectiveIdsToCollect()
        {
            foreach (var mapMilestone in GetOrderedMilestonesByState(MapMilestoneState.Unlocked))
            {
                var objectiveToCollect = mapMilestone.Objectives.Values
                    .OrderByDescending(o => o.Type)
                    .FirstOrDefault(o => !o.IsViewed
                                         && !o.IsCollected
                                         && o.RequiredProgress <= mapMilestone.CurrentProgress);
                
                if (objectiveToCollect != null)
                {
                    yield return objectiveToCollect.ObjectiveId;
                }
            }
        }

        /// <summary>
        /// Both the session entry and the static definition must exist, which guards the facade
        /// factory from unknown ids.
        /// </summary>
        public bool IsMilestoneDataAvailable(int milestoneId)
        {
            return _gameSession.GameInfo.MapMilestonesData.ContainsKey(milestoneId) 
                   && _staticDataRepository.HasMilestone(milestoneId);
        }

        public IEnumerable<int> GetLockedMilestoneIds()
        {
            return _gameSession.GameInfo.MapMilestonesData
                .Where(kvp => kvp.Value.State == MapMilestoneState.Locked)
                .Select(kvp => kvp.Key);
        }

        /// <summary>
        /// Scans the static sequence from its end. The last unlocked milestone is returned at once;
        /// otherwise the last completed one met, or -1 if none. Example: sequence [1,2,3] with
        /// states Completed, Unlocked, Locked gives 2. The indexer throws KeyNotFoundException if a
        /// sequence id has no session entry.
        /// </summary>
        public int GetMostAdvancedMilestoneId()
        {
            var sequence = _staticDataRepository.BingoMapMilestoneSequence;
            var milestones = _gameSession.GameInfo.MapMilestonesData;

            var milestoneId = -1;
            for (var i = sequence.Count - 1; i >= 0; i--)
            {
                if (milestones[sequence[i]].State == MapMilestoneState.Unlocked)
                {
                    return sequence[i];
                }

                if (milestoneId == -1 && milestones[sequence[i]].State == MapMilestoneState.Completed)
                {
                    milestoneId = sequence[i];
                }
            }

            return milestoneId;
        }

        /// <summary>
        /// Keeps unlocked milestones of the prize type whose current progress has reached the
        /// threshold, then takes the one latest in the sequence. With no match, FirstOrDefault
        /// gives a default pair, so the result is 0.
        /// </summary>
        public int GetMilestoneIdWithHighestThreshold(MapMilestonePrizeType prizeType)
        {
            return _gameSession.GameInfo.MapMilestonesData
                .Where(m => 
                    m.Value.State.In(MapMilestoneState.Unlocked) 
                        && m.Value.PrizeType == prizeType
                        && !(m.Value.ThresholdOfProgress > m.Value.CurrentProgress))
                .OrderByDescending(m => _staticDataRepository.BingoMapMilestoneSequence.IndexOf(m.Key))
                .FirstOrDefault().Key;
        }
        
        /// <summary>
        /// Orders by the reward type's position in the display sequence, placing unlisted types
        /// after all listed ones via int.MaxValue. Ties go by expiration days ascending, with a
        /// null value, from missing options or expiration, sorting first. The array fixes the order
        /// at call time.
        /// </summary>
        public IReadOnlyList<RewardModel> EnumerateRewards(IEnumerable<RewardModel> rewards)
        {
            return rewards
                .OrderBy(x =>
                {
                    var index = _mapMilestoneFeatureSettings.RewardTypeDisplaySequence.IndexOf(x.Type);

                    return index >= 0 ? index : int.MaxValue;
                })
                .ThenBy(x => x.Options?.ExpirationDays)
                .ToArray();
        }
        
        /// <summary>
        /// Ordering happens before filtering; ids absent from the sequence get index -1 and so come
        /// first.
        /// </summary>
        private IEnumerable<MapMilestoneData> GetOrderedMilestonesByState(params MapMilestoneState[] states)
        {
            return _gameSession.GameInfo.MapMilestonesData
                .OrderBy(m => _staticDataRepository.BingoMapMilestoneSequence.IndexOf(m.Key))
                .Select(x => x.Value)
                .Where(m => m.State.In(states));
        }
    }
}
