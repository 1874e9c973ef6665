using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.Tutorial.Common
{
    /// <summary>
    /// Says whether the room tutorial module is active.
    /// </summary>
    internal interface ITutorialInfoProvider : IModuleInfoProvider
    {
    }
}
