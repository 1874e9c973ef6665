namespace BB.Bingo.RoomModules.XToGo.Common
{
    /// <summary>
    /// The kind of counter the config names; XToGoView keys its state durations by it.
    /// </summary>
    internal enum XToGoType
    {
        Ws
    }
}
