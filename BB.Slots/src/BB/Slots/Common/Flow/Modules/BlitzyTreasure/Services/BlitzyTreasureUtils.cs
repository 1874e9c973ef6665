/*
 * Holds the reward-event lists used by the treasure feature and a helper that sets the chest look
 * of every chest_type node under a given root.
 */
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services
{
    internal class BlitzyTreasureUtils
    {
        public static readonly RewardEvent[] AllRewardEvents =
        {
            RewardEvent.Regular,
            RewardEvent.BlitzyTreasureWheel,
            RewardEvent.BlitzyTreasurePick,
            RewardEvent.BlitzyTreasureCollections,
            RewardEvent.BlitzyTreasureComplete,
            RewardEvent.BlitzyTreasureBrain
        };

        public static readonly RewardEvent[] ChestPopupRewardEvents =
        {
            RewardEvent.BlitzyTreasureWheel,
            RewardEvent.BlitzyTreasurePick,
            RewardEvent.BlitzyTreasureCollections
        };

        public static void SetChestState(ContainerNode rootNode, int stateId)
        {
            var allChestNodes = rootNode.FindAllById<IControlComponentHolder>("chest_type");
            // Every node is first reset to the default state, so all of them start from the same
            // state before chest{stateId} is applied; for example, stateId 2 targets chest2.
            allChestNodes.ForEach(n => n.ToState(SlotStates.Default));
            allChestNodes.ForEach(n => n.ToStateSafe($"chest{stateId}"));
        }
    }
}
