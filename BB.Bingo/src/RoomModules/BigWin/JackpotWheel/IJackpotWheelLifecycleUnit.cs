using BB.Flows.Units;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel
{
    /// <summary>
    /// The jackpot wheel step of the end round flow.
    /// </summary>
    internal interface IJackpotWheelLifecycleUnit : ILifecycleUnit
    {
    }
}
