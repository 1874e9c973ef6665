/*
 * Supplies the content path string from which the About popup is created.
 */
namespace BB.Features.About
{
    public interface IAboutPopupPathResolver
    {
        string ResolveAboutPopupPath();
    }
}
