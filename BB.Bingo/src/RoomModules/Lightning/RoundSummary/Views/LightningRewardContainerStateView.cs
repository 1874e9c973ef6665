/*
 * View for a non-flying reward in the summary. It exposes the "item_ph" node that holds the
 * reward, and it plays the "hide" state of "summary_announcer_anim" as an action that waits for
 * the change.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary.Views
{
    internal class LightningRewardContainerStateView : UiControl, ILightningRewardContainerStateView
    {
        private readonly IControlComponentHolder _rewardContainerStates;
        public LightningRewardContainerStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardContainerStates = rootNode.FindById<IControlComponentHolder>("summary_announcer_anim");
            RewardContainer = rootNode.FindById<ContainerNode>("item_ph");
        }

        public ContainerNode RewardContainer { get; }
        /// <summary>
        /// The hide is returned as an action rather than a task, so LightningAnimationsFactory can
        /// place it in a Sequence after a delay.
        /// </summary>
        public AbstractAction HideReward()
        {
            return _rewardContainerStates.ChangeStateAndWait("hide");
        }
    }
}
