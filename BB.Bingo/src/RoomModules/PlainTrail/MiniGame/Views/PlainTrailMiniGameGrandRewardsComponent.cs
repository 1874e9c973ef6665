/*
 * Controls the grand reward node; the state holder, the rewards component and the position node
 * are all found under the "grand_reward" id. Position is local to the parent, while WorldPosition
 * converts through the parent's transform in both directions.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameGrandRewardsComponent : IPlainTrailMiniGameGrandRewardsComponent
	{
		private readonly AbstractNode _positionNode;
		private readonly IControlComponentHolder _viewStates;

		public PlainTrailMiniGameGrandRewardsComponent(AbstractNode rootNode)
		{
			_viewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("grand_reward");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
			_positionNode = rootNode.FindByIdAndVerify<AbstractNode>("grand_reward");
		}

		public Vector2D Position
		{
			get { return _positionNode.TransformModel.Position; }
		}

		public Vector2D WorldPosition
		{
			get { return _positionNode.Parent.CalculateLocalToWorld(_positionNode.TransformModel.Position); }
			// Converts the world point into the parent's space before assigning it, so the node
			// lands at the given world point.
			set { _positionNode.TransformModel.Position = _positionNode.Parent.CalculateWorldToLocal(value); }
		}

		public IRewardsComponent RewardsComponent { get; }

		public void Hide()
		{
			_viewStates.ToState("hide");
		}

		public void Show()
		{
			_viewStates.ToState("show");
		}
	}
}
