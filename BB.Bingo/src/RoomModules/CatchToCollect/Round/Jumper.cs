/*
 * Tracks one jumper's current and previous server info. Every transition, whether from server info
 * or a local state change, moves the current info into previous, so movement and state changes can
 * be compared.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;

namespace BB.Bingo.RoomModules.CatchToCollect.Round;

internal class Jumper
{
    public Task ShowingTask { get; set; } = Task.CompletedTask;

    public Jumper(JumperInfo info)
    {
        StateInfo = info;
        PreviousStateInfo = info;
    }

    public void ToStateByInfo(JumperInfo stateInfo)
    {
        PreviousStateInfo = StateInfo;
        StateInfo = stateInfo;
    }

    public void ToState(JumperState state)
    {
        // Copies card, square and ballsAlive and changes only the state; this still counts as a
        // transition and replaces PreviousStateInfo.
        var clone = new JumperInfo(
            state,
            StateInfo.card,
            StateInfo.square,
            StateInfo.ballsAlive);

        ToStateByInfo(clone);
    }

    public JumperInfo StateInfo { get; private set; }
    public JumperInfo PreviousStateInfo { get; private set; }

    public bool IsMoved => PreviousStateInfo.card != StateInfo.card || PreviousStateInfo.square != StateInfo.square;
    public bool IsCollected => StateInfo.state == JumperState.Collected;
    /// <summary>
    /// Active only while the state is Showed and ballsAlive is not negative; for example,
    /// ballsAlive 0 is still active.
    /// </summary>
    public bool IsActive => StateInfo.state == JumperState.Showed && StateInfo.ballsAlive >= 0;
}
