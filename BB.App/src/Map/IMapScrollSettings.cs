/*
 * Read-only flag for arrow-key map scrolling.
 */
namespace BB.App.Map
{
    public interface IMapScrollSettings
    {
        bool ScrollWithArrowKeysEnabled { get; }
    }
}
