/*
 * Gives access to a container for extra milestone rewards and to the reveal effect that goes with
 * it.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeAdditionalMilestoneRewardComponent : IBeeAdditionalMilestoneRewardComponent
    {
        private readonly IControlComponentHolder _vfxStates;

        public BeeAdditionalMilestoneRewardComponent(ContainerNode rootNode)
        {
            _vfxStates = rootNode.FindById<IControlComponentHolder>("vfx");
            AdditionalRewardPlaceholder = rootNode.FindById<ContainerNode>("added_milestone_rewards_ph");
        }

        public ContainerNode AdditionalRewardPlaceholder { get; }

        /// <summary>
        /// Returns the "show" transition on the "vfx" holder as an action instead of running it, so
        /// the caller decides when it plays.
        /// </summary>
        public AbstractAction GetShowAction() => _vfxStates.ChangeStateAndWait("show");
    }
}
