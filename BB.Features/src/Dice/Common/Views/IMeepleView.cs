/*
 * Declares the meeple piece. It has a placeholder for rewards, an awaitable appearance and a
 * direction setter. Interval actions cover jumping, a fast jump, stopping and turning, and
 * starting, continuing and stopping moves in either direction.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views.Components.Tiles;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal interface IMeepleView : IContentView
    {
        ContainerNode RewardsPlaceholder { get; }

        Task AppearAsync();

        AbstractIntervalAction GetJumpAction();
        AbstractIntervalAction GetStopAction();
        /// <summary>
        /// Takes the tile direction to turn toward. TileDirection.Forward has the same value as
        /// Undefined, so the two cannot be told apart here.
        /// </summary>
        AbstractIntervalAction GetTurnAction(TileDirection direction);

        AbstractIntervalAction GetStartMoveForwardAction();
        AbstractIntervalAction GetMoveForwardAction();
        AbstractIntervalAction GetStopMoveForwardAction();

        AbstractIntervalAction GetStartMoveBackwardAction();
        AbstractIntervalAction GetMoveBackwardAction();
        AbstractIntervalAction GetStopMoveBackwardAction();

        AbstractIntervalAction GetFastJumpAction();

        void SetDirection(TileDirection direction);
    }
}
