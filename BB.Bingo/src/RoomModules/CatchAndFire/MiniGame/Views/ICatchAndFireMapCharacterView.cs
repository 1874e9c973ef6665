/*
 * Declares the map character view. Its mode, collected count, progress points and most animation
 * states are set synchronously, while the start-action and init states are awaited.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireMapCharacterView : IContentView, IDisposableOwner
    {
        void SetActionState();
        void SetStopActionState();
        void SetFinishState();
        void SetMoveState();
        void SetEndMoveState();
        void SetMode(int modeIndex);
        void SetCollectedItemsCount(int collectedItemsCount);
        void SetPathProgressPoints(int progress);
        void SeActionProgressPoints(int progress);

        Task SetStartActionStateAsync();
        Task SetInitStateAsync();

        /// <summary>
        /// Returns an action for the count change from startValue to endValue over durationMs. The
        /// caller supplies the two callbacks and runs the action.
        /// </summary>
        AbstractAction GetDecreaseCollectedItemsCountAction(
            int startValue,
            int endValue, float durationMs,
            bool isFinished,
            System.Action<int> decreaseInterpolateIntervalAction,
            System.Action finishSoundAction);
    }
}
