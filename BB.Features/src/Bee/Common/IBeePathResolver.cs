/*
 * Returns the string paths of the bee life view and the fast-mode boost view.
 */
namespace BB.Features.Bee.Common
{
    public interface IBeePathResolver
    {
        string ResolveLifeViewPath();
        string ResolveFastModeBoostViewPath();
    }
}
