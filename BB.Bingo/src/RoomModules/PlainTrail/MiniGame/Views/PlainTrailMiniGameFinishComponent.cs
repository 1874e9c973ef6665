/*
 * Gives access to the finish area of the mini-game. The state holder and the rewards component
 * both come from the "finish" id under the root, and the two ending points come from the finish
 * node inside "content". Positions are computed on each read, so they reflect later moves of the
 * nodes.
 */
using System.Threading.Tasks;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameFinishComponent : IPlainTrailMiniGameFinishComponent
	{
		private readonly IControlComponentHolder _finishStates;
		private readonly AbstractNode _finishPointLeft;
		private readonly AbstractNode _finishPointRight;

		public PlainTrailMiniGameFinishComponent(AbstractNode rootNode)
		{
			_finishStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("finish");
			var finishContainerNode = rootNode.FindByIdAndVerify<AbstractNode>("content").FindByIdAndVerify<AbstractNode>("finish");
			_finishPointRight = finishContainerNode.FindByIdAndVerify<AbstractNode>("right_ending_point");
			_finishPointLeft = finishContainerNode.FindByIdAndVerify<AbstractNode>("left_ending_point");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("finish");
		}

		public Vector2D LeftWorldPosition
		{
			// Maps the point's local position through its parent's transform to get the point in
			// world space.
			get { return _finishPointLeft.Parent.CalculateLocalToWorld(_finishPointLeft.TransformModel.Position); }
		}

		public Vector2D RightWorldPosition
		{
			get { return _finishPointRight.Parent.CalculateLocalToWorld(_finishPointRight.TransformModel.Position); }
		}

		public IRewardsComponent RewardsComponent { get; }

		public Task ShowWinAnimationAsync()
		{
			return _finishStates.ToStateAsync("win");
		}
	}
}
