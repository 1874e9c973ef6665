/*
 * Describes a reward box view that is given a reward view and text. It returns interval actions
 * for the box fly-out, box hide and reward explosion for a caller to run. A separate awaitable
 * FlyRewardAsync moves the reward to a world position over an integer duration and takes a
 * cancellation token.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal interface IThanksgivingSummaryRewardBoxView : IContentView, IDisposableOwner
    {
        void SetReward(IContentView view, string text);

        AbstractIntervalAction GetBoxFlyOutAction();

        AbstractIntervalAction GetBoxHideAction();

        AbstractIntervalAction GetRewardExplosionAction();

        Task FlyRewardAsync(Vector2D targetWorldPosition, int duration, CancellationToken token);
    }
}
