/*
 * Moves a node by a fixed offset over a set duration. The position is interpolated between start
 * and end values and written to the node on each update.
 */
using System;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Actions
{
    public class ShiftObjectAction : InterpolateIntervalAction<Vector2D>
    {
        private readonly AbstractNode _source;

        public ShiftObjectAction(AbstractNode source, Vector2D offset, int duration,
            Func<Vector2D, Vector2D, float, Vector2D> interpolateFunction)
        {
            _source = source;
            InterpolateFunction = interpolateFunction;
            DurationInMilliseconds = duration;

            // Start and end are captured when the action is constructed, not when it starts. If
            // the node moves before the action runs, it jumps back to the captured start.
            StartValue = _source.TransformModel.Position;
            EndValue = _source.TransformModel.Position + offset;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var responce = base.Update(elapsedtime, lastupdatetime);

            // The interpolated value is written on every update, which overrides any other change
            // to the position made in between.
            _source.TransformModel.Position = Value;

            return responce;
        }
    }
}
