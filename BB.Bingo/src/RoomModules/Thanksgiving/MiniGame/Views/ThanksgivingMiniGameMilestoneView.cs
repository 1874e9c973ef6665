/*
 * Wraps one milestone on the race track. It exposes a "turkey" follower node and the length of
 * that node's "fly" state. Node events "fly", "explosion_big" and "explosion_small" raised on the
 * turkey are relayed as C# events. Reward views are placed into indexed main placeholders or into
 * one additional placeholder, and "modes" states mark the milestone as won or completed.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using Monosyne.Events;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameMilestoneView :
        UiControl,
        IThanksgivingMiniGameMilestoneView
    {
        private readonly IControlComponentHolder _modeStates;

        private readonly ContainerNode _additionalRewardPlaceholder;
        private readonly ContainerNode[] _mainRewardsPlaceholders;

        public ThanksgivingMiniGameMilestoneView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Follower = rootNode.FindById<ContainerNode>("turkey");
            // Read once from the turkey's "fly" state so callers can match movement timing to that
            // animation.
            FollowerFlyDurationMs = rootNode.FindById<IControlComponentHolder>("turkey").FindStateDuration("fly");
            _modeStates = rootNode.FindById<IControlComponentHolder>("modes");
            _additionalRewardPlaceholder = rootNode.FindById<ContainerNode>("additional_reward_ph");
            // Collects the "reward_ph_{0}" placeholders into an array; SetMainReward indexes this
            // array directly.
            _mainRewardsPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}").ToArray();

            Follower.AddEventHandler("fly", e => FollowerFly());
            Follower.AddEventHandler("explosion_big", e => BigExplosion());
            Follower.AddEventHandler("explosion_small", e => SmallExplosion());
        }

        /// <summary>
        /// Start with empty handlers so raising them from the node events never meets a null
        /// delegate.
        /// </summary>
        public event Action FollowerFly = () => { };

        public event Action BigExplosion = () => { };

        public event Action SmallExplosion = () => { };

        public ContainerNode Follower { get; }

        public float FollowerFlyDurationMs { get; }

        /// <summary>
        /// Moves only the horizontal position and leaves Y unchanged.
        /// </summary>
        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        public void SetStateWin()
        {
            _modeStates.ToState("win");
        }

        public void SetStateComplete()
        {
            _modeStates.ToState("completed");
        }

        /// <summary>
        /// rewardIndex selects a placeholder in the "reward_ph_{0}" array; an index outside that
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public void SetMainReward(IContentView view, int rewardIndex)
        {
            _mainRewardsPlaceholders[rewardIndex].AddWithScaling(view);
        }

        public void SetAdditionalReward(IContentView view)
        {
            _additionalRewardPlaceholder.AddWithScaling(view);
        }
    }
}
