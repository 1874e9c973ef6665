/*
 * Gives the paths of three popup variants: plain, with a close banner, and feature closed.
 */
namespace BB.Features.BingoPoints
{
    public interface IBingoPointsPathResolver
    {
        string ResolvePopupPath();
        string ResolvePopupWithCloseBannerPath();
        string ResolveFeatureClosedPopupPath();
    }
}
