/*
 * Pin view whose jump, fast jump, stop, fast move, turn and reverse turn each come back as an
 * interval action, which the caller runs or chains.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using BB.Features.DiceMetaChallange.Minigame.Infrastructure;
    using Monosyne.Actions.Interval;
    using ContentSystem.Scenes;
    using BB.Assets;

    internal interface IPinView : IContentView, IDisposableOwner, IDisposable
    {
        AbstractIntervalAction Jump();

        AbstractIntervalAction JumpFast();

        AbstractIntervalAction Stop();

        AbstractIntervalAction FastMove(PinMovingMode movingModEnum, int duration);

        /// <summary>
        /// Turn and ReverseTurn take the same PinViewDirection argument, Left or Right.
        /// </summary>
        AbstractIntervalAction Turn(PinViewDirection direction);

        AbstractIntervalAction ReverseTurn(PinViewDirection direction);
    }
}
