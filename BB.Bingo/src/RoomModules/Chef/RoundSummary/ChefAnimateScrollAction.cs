/*
 * Animates a scroll area's content offset toward a target over a set duration, using the
 * interpolation function the caller supplies.
 */
using System;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Widgets;
using Monosyne;

namespace BB.Bingo.RoomModules.Chef.RoundSummary
{
	internal class ChefAnimateScrollAction : InterpolateIntervalAction<Vector2D>
	{
		private readonly ScrollAreaNode _scrollAreaNode;

		public ChefAnimateScrollAction(ScrollAreaNode scrollAreaNode, Vector2D to, int duration, Func<Vector2D, Vector2D, float, Vector2D> interpolateFunction)
		{
			_scrollAreaNode = scrollAreaNode;
			// The start offset is read when the action is built, not when it starts running.
			StartValue = _scrollAreaNode.ContentOffset;
			EndValue = to;
			DurationInMilliseconds = duration;
			InterpolateFunction = interpolateFunction;
		}

		protected override bool Update(float elapsedtime, float lastupdatetime)
		{
			var result = base.Update(elapsedtime, lastupdatetime);
			// Pushes each interpolated value back into the node so the scroll follows the base
			// action's progress.
			_scrollAreaNode.ContentOffset = Value;
			return result;
		}
	}
}
