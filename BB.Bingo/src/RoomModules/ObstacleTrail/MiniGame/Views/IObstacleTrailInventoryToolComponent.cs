/*
 * One tool entry of the inventory: it exposes a fly point node, switches between static, blink and
 * reset states, and changes its shown amount either at once or animated between two values over
 * the given milliseconds.
 */
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailInventoryToolComponent
    {
        AbstractNode FlyPoint { get; }

        void ToStaticState();
        void ToBlinkState();
        void ChangeToolAmount(int amount);
        Task ShowChangeToolAmountAnimationAsync(int startValue, int endValue, int updateProgressTimeMs, CancellationToken token);
        Task ToResetStateAsync(CancellationToken token);
    }
}
