/*
 * Controls the grand reward block: its rewards component, the on-screen position of its
 * "grand_reward" node and the background states "not_final", "transition" and "final". The rewards
 * component and the position both come from the same "grand_reward" node.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameGrandRewardComponent 
        : IThanksgivingMiniGameGrandRewardComponent
    {
        private readonly AbstractNode _positionNode;
        private readonly IControlComponentHolder _backgroundStates;

        public ThanksgivingMiniGameGrandRewardComponent(
            AbstractNode rootNode)
        {
            _backgroundStates = rootNode.FindById<IControlComponentHolder>("bg");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
            _positionNode = rootNode.FindById("grand_reward");
        }

        /// <summary>
        /// Reads and writes the node position in world space by converting through the node's
        /// parent, since TransformModel.Position is stored in the parent's local space.
        /// </summary>
        public Vector2D WorldPosition
        {
            get => _positionNode
                .Parent
                .CalculateLocalToWorld(_positionNode.TransformModel.Position);

            set => _positionNode
                .TransformModel
                .Position = _positionNode
                .Parent
                .CalculateWorldToLocal(value);
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetNotFinishState()
        {
            _backgroundStates.ToState("not_final");
        }

        public void SetFinishState()
        {
            _backgroundStates.ToState("final");
        }

        /// <summary>
        /// Selects the "transition" state of the background, which sits between the "not_final" and
        /// "final" states the neighbouring methods select.
        /// </summary>
        public void SetToFinishTransitionState()
        {
            _backgroundStates.ToState("transition");
        }
    }
}
