/*
 * Exposes the skin name as a single read-only string.
 */
namespace BB.Bingo.Room.Modules.Common
{
    public interface ISkinInfoProvider
    {
        string SkinName { get; }
    }
}
