/*
 * Maps a flag id string to a flag resource path string.
 */
namespace BB.Features.Inventory.UserInfo.Country
{
    public interface IFlagPathResolver
    {
        string GetFlagPath(string flagId);
    }
}
