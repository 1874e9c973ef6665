/*
 * Converts between origin and relative package paths; the rule interface offers the same two
 * conversions in Try form with a bool result.
 */
namespace BB.Features.Resources.Loader
{
    public interface IPackagePathResolver
    {
        string GetRelativePath(string origin);
        string GetOriginPath(string relative);
    }

    public interface IPackagePathResolverRule
    {
        bool TryGetRelativePath(string origin, out string relative);
        bool TryGetOriginPath(string relative, out string origin);
    }
}
