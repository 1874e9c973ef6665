/*
 * Models the result of a dice roll: rolled value, steps taken, remaining rolls, out-of-rolls flag,
 * status, features and widget progress. Each step holds pre- and post-actions whose data objects
 * carry rewards, and Enumerate flattens these into one reward sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Roll;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Feed.Dto;
using BB.Features.SaveUpGame;

namespace BB.Features.Dice.Communication.Dtos.Roll
{
    public class RollDiceResponse : IDataEnumerator<RewardDto>
    {
        public int rollResult;
        public StepDto[] steps;
        public bool isOutOfRolls;
        public int rolls;
        public SaveUpGameStatus status;
        public FeatureDto[] features;
        public WidgetDataDto widgetProgress;

        public IEnumerable<RewardDto> Enumerate()
        {
            // A null steps array yields an empty sequence instead of throwing.
            if (steps == null)
            {
                return Enumerable.Empty<RewardDto>();
            }

            // All steps' pre-actions come first, then all post-actions; steps A and B give A.pre,
            // B.pre, A.post, B.post.
            var preStepActions = steps.SelectMany(s => SelectActions(s.preActions));
            var postStepActions = steps.SelectMany(s => SelectActions(s.postActions));

            // Each data object merges its own rewards, so duplicates are removed within one action
            // but not across actions.
            return preStepActions
                .Concat(postStepActions)
                .SelectMany(e => e.Enumerate());
        }

        private IEnumerable<StepActionDataDto> SelectActions(StepActionDto[] actions)
        {
            // A null action array gives an empty sequence, and actions without data are skipped.
            return actions
                ?.Where(a => a.data != null)
                .Select(a => a.data)
                ?? Enumerable.Empty<StepActionDataDto>();
        }
    }

    public class StepDto
    {
        public int destinationTileIndex;
        public StepSource source;
        public StepActionDto[] preActions;
        public StepActionDto[] postActions;
    }

    public class WidgetDataDto
    {
        public int currentMissionProgress;
        public int currentMissionNumber;
        public int lastMissionNumber;
        public RewardDto[] currentMissionRewards;
        public RewardDto[] lastMissionRewards;
    }
}
