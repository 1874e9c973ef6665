/*
 * Builds one animation that flies several reward items along the same cubic Bezier path, with each
 * item starting a fixed delay after the one before. Each item runs its own fly action alongside
 * the curve move, and the sequences of all items run together.
 */
using System.Collections.Generic;
using BB.Features.SaveUpGame.Animations.Views;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.SaveUpGame.Animations
{
    internal static class SaveUpAnimationsUtils
    {
        public static AbstractAction GetMultipleFlyingItemsAction(ISaveUpFlyRewardView[] flyItems,
            SaveUpMultipleFlyParameters parameters)
        {
            var actions = new List<AbstractAction>();
            {
                // The delay grows with each item. For example, FlyOffsetMs 100 starts three items
                // at 0, 100 and 200 ms.
                var offset = 0;
                foreach (var flyItem in flyItems)
                {
                    // The curve move uses the item's own duration and takes the start point, the
                    // two control points and the end point in that order.
                    actions.Add(new Sequence(
                        new EmptyIntervalAction(offset),
                        new Parallel(
                            flyItem.GetFlyAction(),
                            new CubicBezierMoveAction(flyItem.Content, flyItem.FlyActionDurationMs,
                                parameters.FlyFromPosition, parameters.MiddlePosition1, parameters.MiddlePosition2,
                                parameters.FlyToPosition))
                    ));
                    offset += parameters.FlyOffsetMs;
                }
            }
            return new Parallel(actions);
        }
    }

    /// <summary>
    /// Bundles the delay between items and the four curve points shared by every flying item.
    /// </summary>
    internal class SaveUpMultipleFlyParameters
    {
        public readonly int FlyOffsetMs;
        public readonly Vector2D FlyFromPosition;
        public readonly Vector2D MiddlePosition1;
        public readonly Vector2D MiddlePosition2;
        public readonly Vector2D FlyToPosition;

        public SaveUpMultipleFlyParameters(int flyOffsetMs, Vector2D flyFromPosition, Vector2D middlePosition1,
            Vector2D middlePosition2, Vector2D flyToPosition)
        {
            FlyOffsetMs = flyOffsetMs;
            FlyFromPosition = flyFromPosition;
            MiddlePosition1 = middlePosition1;
            MiddlePosition2 = middlePosition2;
            FlyToPosition = flyToPosition;
        }
    }
}
