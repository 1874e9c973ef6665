/*
 * Maps a swipe gesture from screen space into a node's local space, and wraps a touch location as
 * a vector. ApplyTransformModel turns the swipe direction into a unit vector. It runs that vector
 * through the inverse of the node's world transform and takes the axis with the larger component
 * as the new direction. The result is always a new SwipeEvent that carries the original touch.
 */
using System;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Models;
using Monosyne.Scene.Nodes;

namespace BB.MonosyneExt
{
    public static class TouchEventExtensions
    {
        public static SwipeEvent ApplyTransformModel(this SwipeEvent @event, TransformModel transformModel)
        {
            var eventDirection = @event.Direction;

            if (eventDirection != SwipeDirection.None)
            {
                Matrix2D.Determinant(ref transformModel.WorldTransform.Transform, out var matrixDeterminant);

                // A zero determinant means the transform cannot be inverted, so the original
                // direction is kept.
                if (Math.Abs(matrixDeterminant) > 0)
                {
                    var inputVectorX = 0.0f;
                    var inputVectorY = 0.0f;

                    switch (eventDirection)
                    {
                        case SwipeDirection.Right:
                            inputVectorX = 1;
                            break;
                        
                        case SwipeDirection.Left:
                            inputVectorX = -1;
                            break;

                        // Y grows downward here: Bottom maps to +1 and Top to -1, which matches
                        // the reverse mapping below.
                        case SwipeDirection.Bottom:
                            inputVectorY = 1;
                            break;
                        
                        case SwipeDirection.Top:
                            inputVectorY = -1;
                            break;
                        case SwipeDirection.None:
                        default:
                            break;
                    }

                    var dxDy = new Vector2D(inputVectorX, inputVectorY);
                    // For example, a transform that scales X by -1 is its own inverse, so Right
                    // (1,0) becomes (-1,0) and the result is Left.
                    Matrix2D.Invert(matrixDeterminant, ref transformModel.WorldTransform.Transform, out var inversedMatrix);
                    Matrix2D.Multiply(ref inversedMatrix, ref dxDy, out dxDy);

                    var absX = dxDy.X < 0.0f ? -dxDy.X : dxDy.X;
                    var absY = dxDy.Y < 0.0f ? -dxDy.Y : dxDy.Y;

                    // Exactly equal magnitudes leave no dominant axis, so the final else sets
                    // None.
                    if (absX > absY)
                    {
                        if (dxDy.X > 0.0f)
                            eventDirection = SwipeDirection.Right;
                        else if (dxDy.X < 0.0f)
                            eventDirection = SwipeDirection.Left;
                    }
                    else if (absX < absY)
                    {
                        if (dxDy.Y > 0.0)
                            eventDirection = SwipeDirection.Bottom;
                        else if (dxDy.Y < 0.0)
                            eventDirection = SwipeDirection.Top;
                    }
                    else
                        eventDirection = SwipeDirection.None;
                }
            }

            return new SwipeEvent(@event.Touch, eventDirection);
        }

        public static Vector2D GetLocationVector(this Touch touch)
        {
            return new Vector2D(touch.Location);
        }
    }
}
