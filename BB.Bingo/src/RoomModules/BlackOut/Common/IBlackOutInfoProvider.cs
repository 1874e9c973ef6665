using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.BlackOut.Common
{
    /// <summary>
    /// BlackOut's module info: active once a blackout entry came in, and the skin it uses.
    /// </summary>
    internal interface IBlackOutInfoProvider : IModuleInfoProvider
    {
        string SkinName { get; }
    }
}
