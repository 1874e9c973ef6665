/*
 * Declares an internal view that returns a Monosyne Sequence built from two Vector2D points, a
 * float duration and a float start delay.
 */
using BB.Assets;

using ContentSystem.Scenes;

using Monosyne;
using Monosyne.Actions;

namespace BB.Features.DailyWheel.Views.Fireworks
{
    internal interface IPetardView : IContentView, IDisposableOwner
    {
        Sequence GetPetardSequence(Vector2D from, Vector2D to, float duration, float startDelay);
    }
}
