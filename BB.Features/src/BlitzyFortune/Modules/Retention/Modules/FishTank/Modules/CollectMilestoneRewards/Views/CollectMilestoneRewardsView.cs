/*
 * Binds the reward box scene: the constructor looks up three state holders and the rewards
 * container by scene id, and the public members then only switch those holders' states or build an
 * action from them. Skin and trajectory are set directly, while the collect animation is returned
 * as an action for the caller to run.
 */
using System;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views
{
    /// <summary>
    /// The box that flies out of the tank with milestone rewards; its path depends on the tank
    /// size.
    /// </summary>
    internal class CollectMilestoneRewardsView : ContentView, ICollectMilestoneRewardsView
    {
        private readonly IControlComponentHolder _boxSkinStates;
        private readonly IControlComponentHolder _flyTrajectoryStates;
        private readonly IControlComponentHolder _collectAnimationStates;

        public CollectMilestoneRewardsView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            // Each node is looked up once here and kept for the view's lifetime.
            _boxSkinStates = content.FindByIdAndVerify<IControlComponentHolder>("box_skin_states");
            _flyTrajectoryStates = content.FindByIdAndVerify<IControlComponentHolder>("fly_trajectory_states");
            _collectAnimationStates = content.FindByIdAndVerify<IControlComponentHolder>("collect_animation_states");
            AbstractNode rewardsContainerNode = content.FindByIdAndVerify<AbstractNode>("rewards_container");
            // The reward display wraps the "rewards_container" node and is exposed through the
            // interface so rewards can be placed in the box.
            RewardsComponent = new RewardsComponent(rewardsContainerNode);
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetRewardBoxSkin(string skin)
        {
            // The skin string is passed through unchecked as a state name on "box_skin_states".
            _boxSkinStates.ToState(skin);
        }

        /// <summary>
        /// Unlike the tank view, an unknown size throws here instead of mapping to "largest".
        /// </summary>
        public void SetRewardBoxFlyTrajectory(FishTankSize fishTankSize)
        {
            // Each size selects the lower-case state of the same word; for example,
            // FishTankSize.Medium switches "fly_trajectory_states" to "medium".
            switch (fishTankSize)
            {
                case FishTankSize.Small:
                    _flyTrajectoryStates.ToState("small");
                    break;
                case FishTankSize.Medium:
                    _flyTrajectoryStates.ToState("medium");
                    break;
                case FishTankSize.Large:
                    _flyTrajectoryStates.ToState("large");
                    break;
                case FishTankSize.Largest:
                    _flyTrajectoryStates.ToState("largest");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(fishTankSize), fishTankSize, null);
            }
        }

        /// <summary>
        /// Plays the fly-out and collect sequence and finishes when the state completes.
        /// </summary>
        public AbstractAction GetCollectMilestoneRewardsAnimation()
        {
            // Only builds the action; nothing plays until it is run, as the controller does inside
            // its opening sequence before claiming rewards.
            return _collectAnimationStates.GetActionToChangeStateAndWait("play");
        }
    }
}
