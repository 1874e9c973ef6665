/*
 * Character view for dynamic patterns: it sets a mode, turns left or right, switches between
 * start-move, end-move and static states, shows itself awaitably and is placed at a position. It
 * hands out move and fast-forward actions for the caller to run and exposes the character node.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Validation;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal interface IDynamicPatternCharacterView : IContentView
    {
        AbstractNode Character { get; }

        [ContentUsage(IsEnabled = true)]
        void SetMode(int modeIndex);

        [ContentUsage(IsEnabled = true)]
        void TurnCharacterLeft();

        [ContentUsage(IsEnabled = true)]
        void TurnCharacterRight();

        [ContentUsage(IsEnabled = true)]
        void SetStartMoveState();

        [ContentUsage(IsEnabled = true)]
        void SetEndMoveState();

        [ContentUsage(IsEnabled = true)]
        void SetStaticState();

        [ContentUsage(IsEnabled = true)]
        Task SetShowStateAsync(CancellationToken token);

        AbstractIntervalAction GetMoveAction();
        AbstractIntervalAction GetFastForwardAction();
        void SetCharacterPosition(Vector2D position);
    }
}
