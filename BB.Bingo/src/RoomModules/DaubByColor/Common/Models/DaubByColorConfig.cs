namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// The feature's config the info provider holds; nothing reads a member of it yet.
    /// </summary>
    internal class DaubByColorConfig
    {
    }
}
