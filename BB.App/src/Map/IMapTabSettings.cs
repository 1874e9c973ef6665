/*
 * Read-only flag for the map tab.
 */
namespace BB.App.Map
{
    public interface IMapTabSettings
    {
        bool TabEnabled { get; }
    }
}
