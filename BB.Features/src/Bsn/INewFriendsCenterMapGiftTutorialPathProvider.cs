/*
 * Gives a resource bundle id plus finger and overlay path strings.
 */
using BB.Controllers;

namespace BB.Features.Bsn
{
    public interface INewFriendsCenterMapGiftTutorialPathProvider
    {
        string ResourceBundleId { get; }
        string GetFingerId();
        string GetOverlayPath();
    }
}
