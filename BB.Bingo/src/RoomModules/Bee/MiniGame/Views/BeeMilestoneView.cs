/*
 * Base milestone view: it exposes the "progress_milestone" bar, fills numbered reward slots, and
 * drives the reward and pot states. BeeAdditionalMilestoneView builds on it. Rewards are placed
 * one slot at a time with SetReward, and then ShowRewardsAsync picks the state that matches how
 * many were filled.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeMilestoneView : UiControl, IBeeMilestoneView
    {
        private readonly IControlComponentHolder _rewardStates;
        private readonly IControlComponentHolder _potStates;
        private readonly ProgressBarNode _progressNode;
        /// <summary>
        /// This is the same "rewards" node that backs _rewardStates. It is used to find the
        /// numbered reward slots.
        /// </summary>
        private readonly ContainerNode _rewardsNode;

        public BeeMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardStates = rootNode.FindById<IControlComponentHolder>("rewards");
            _potStates = rootNode.FindById<IControlComponentHolder>("pot");

            _rewardsNode = rootNode.FindById<ContainerNode>("rewards");
            _progressNode = rootNode.FindById<ProgressBarNode>("progress_milestone");
        }

        public float Progress
        {
            get => _progressNode.Numeric.Value;
            set => _progressNode.Numeric.Value = value;
        }

        public float MaxProgress
        {
            get => _progressNode.Numeric.Max;
            set => _progressNode.Numeric.Max = value;
        }

        /// <summary>
        /// Exposes the bar itself, for callers that need more than its value and maximum.
        /// </summary>
        public ProgressBarNode ProgressBarNode => _progressNode;

        public void SetLivesGettingState() => _potStates.ToState("get_lives");

        public void SetReward(IContentView rewardView, int rewardIndex, long rewardAmount)
        {
            // The slot is found by index, so index 1 looks up "reward1". Each slot needs a "ph"
            // placeholder and a "value_tf" label.
            var rewardRootNode = (_rewardsNode.FindById<ContainerNode>($"reward{rewardIndex}") as AbstractNode)!;
            var rewardsPlaceholder = rewardRootNode.FindById<ContainerNode>("ph")!;
            var rewardLabel = rewardRootNode.FindById<AbstractTextRendererNode>("value_tf")!;

            // Amounts of 0 or less leave the label's existing text unchanged. Only the view is
            // added then.
            if (rewardAmount > 0)
            {
                rewardLabel.SetText(rewardAmount.ToString());
            }

            rewardsPlaceholder.AddWithScalingAndExpandContainerHorizontally(rewardView);
        }

        public Task ShowRewardsAsync(int rewardsCount)
        {
            // The count selects the state, so 3 gives "x3". It should match the number of slots
            // filled by SetReward.
            return _rewardStates.ToStateAsync($"x{rewardsCount}");
        }

        /// <summary>
        /// The pot holder has states for getting lives, rolling rewards, default and hit. Only the
        /// rewards roll and the hit can be awaited.
        /// </summary>
        public Task RollPotAsync() => _potStates.ToStateAsync("get_rewards");
        
        public void SetPotDefaultState() => _potStates.ToState("default");
        
        public Task HitPotAsync() => _potStates.ToStateAsync("hit");
    }
}
