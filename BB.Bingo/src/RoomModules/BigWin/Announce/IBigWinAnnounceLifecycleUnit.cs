using BB.Flows.Units;

namespace BB.Bingo.RoomModules.BigWin.Announce
{
    /// <summary>
    /// The big win announce step of the end round flow.
    /// </summary>
    internal interface IBigWinAnnounceLifecycleUnit : ILifecycleUnit
    {
    }
}
