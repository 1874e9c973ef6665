/*
 * Describes one step of craft progress: its CraftProgressStepType plus optional before and after
 * snapshots of the round and inventory, the current tier, the progress pass, a feed post and
 * reward ids. Only StepType is required; every other field defaults to null, so consumers must
 * null-check them. The second constructor only reorders parameters: it makes the new round
 * mandatory and maps its prev and new names onto the Prev and Current fields.
 */
using BB.Features.Feed.Model;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftProgressStepModel
    {
        #region Fields
        
        public readonly CraftProgressStepType StepType;
        public readonly CraftTierModel CurrentTierState;
        /// <summary>
        /// The Prev and Current round states let a consumer compare a round before and after the
        /// step. Under the second constructor, CurrentRoundState comes from its required newRound
        /// parameter.
        /// </summary>
        public readonly CraftRoundModel PrevRoundState;
        public readonly CraftRoundModel CurrentRoundState;
        /// <summary>
        /// The inventory pair is likewise before and after. Both default to null.
        /// </summary>
        public readonly CraftInventoryModel PrevInventoryState;
        public readonly CraftInventoryModel CurrentInventoryState;
        public readonly ProgressPass CurrentProgressPass;
        public readonly FeedpostModel Feedpost;
        /// <summary>
        /// Null rather than an empty array when no ids are passed, because the default argument is
        /// null.
        /// </summary>
        public readonly long[] RewardIds;

        #endregion
        
        #region Constructors
        
        /// <summary>
        /// Parameters map one-to-one onto the fields in the same order. Callers that pass only a
        /// step type get this overload, because the other one also requires a round.
        /// </summary>
        public CraftProgressStepModel
            (
                CraftProgressStepType stepType,
                CraftTierModel currentTierState = null,
                CraftRoundModel prevRoundState = null,
                CraftRoundModel currentRoundState = null,
                CraftInventoryModel prevInventoryState = null,
                CraftInventoryModel currentInventoryState = null,
                ProgressPass currentProgressPass = null,
                FeedpostModel feedpost = null,
                long[] rewardIds = null
            )
        {
            StepType = stepType;
            CurrentTierState = currentTierState;
            PrevRoundState = prevRoundState;
            CurrentRoundState = currentRoundState;
            PrevInventoryState = prevInventoryState;
            CurrentInventoryState = currentInventoryState;
            CurrentProgressPass = currentProgressPass;
            Feedpost = feedpost;
            RewardIds = rewardIds;
        }


        /// <summary>
        /// The progress determiner's form: every step it builds carries the round it leads to.
        /// </summary>
        public CraftProgressStepModel
            (
                CraftProgressStepType stepType,
                CraftRoundModel newRound,
                CraftTierModel currentTierState = null,
                CraftRoundModel prevRound = null,
                CraftInventoryModel prevInventory = null,
                CraftInventoryModel newInventory = null,
                ProgressPass progressPass = null,
                FeedpostModel feedpost = null,
                long[] grantedRewardIds = null
            )
            : this(stepType, currentTierState, prevRound, newRound, prevInventory, newInventory, progressPass, feedpost,
                grantedRewardIds)
        {
        }

        #endregion
    }
}
