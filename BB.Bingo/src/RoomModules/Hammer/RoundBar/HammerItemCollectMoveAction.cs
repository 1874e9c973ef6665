/*
 * Flies a playable view's content along the Bezier paths run by BezierMovementActionBase. The
 * content becomes the moved node, its animation plays when the movement starts and is reset to
 * default when it finishes. Its angle is set once, at construction, from the first path's end
 * points.
 */
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Linq;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
	internal class HammerItemCollectMoveAction : BezierMovementActionBase
	{
		private readonly IPlayableContentView _movedView;

		public HammerItemCollectMoveAction(ContainerNode parentNode, IPlayableContentView movedView, MovementParams[] movementParams)
			: base(parentNode, movementParams)
		{
			_movedView = movedView;
			MovedObject = movedView.Content;
			// First() throws on an empty array, so at least one MovementParams is required; only
			// the first path's points feed the angle.
			movedView.Content.TransformModel.Angle = CalculateFlyingAngle(movementParams.First().PathPoints);
		}

		/// <summary>
		/// A flight along one path (the form the hammer animator calls).
		/// </summary>
		public HammerItemCollectMoveAction(ContainerNode parentNode, IPlayableContentView movedView, MovementParams movementParams)
			: this(parentNode, movedView, new[] { movementParams })
		{
		}

		protected override AbstractNode MovedObject { get; }

		protected override void StartAnimation()
		{
			base.StartAnimation();
			_movedView.Play();
		}

		protected override void FinishAnimation()
		{
			_movedView.Default();
			base.FinishAnimation();
		}

		private static float CalculateFlyingAngle(Vector2D[] pathPoints)
		{
			var firstPoint = pathPoints.First();
			var lastPoint = pathPoints.Last();
			// The radian angle is turned into degrees and shifted by -90; for example, an angle of
			// π/2 gives 90 − 90 = 0.
			return (float)Vector2D.Angle(ref firstPoint, ref lastPoint) * 180 / (float)Math.PI - 90;
		}
	}
}
