/*
 * Animator contract with a single operation that moves the history rack up.
 */
namespace BB.Bingo.RoomModules.HistoryRack.Common
{
    interface IHistoryRackAnimator
    {
        void MoveUpHistoryRack();
    }
}
