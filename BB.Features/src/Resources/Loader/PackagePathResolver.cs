/*
 * Converts between origin and relative package paths by asking each rule in array order. The first
 * rule that succeeds decides the result.
 */
namespace BB.Features.Resources.Loader
{
  internal class PackagePathResolver : IPackagePathResolver
  {
    private readonly IPackagePathResolverRule[] _packagePathResolverRules;

    public PackagePathResolver(IPackagePathResolverRule[] packagePathResolverRules)
    {
      _packagePathResolverRules = packagePathResolverRules;
    }

    public string GetRelativePath(string origin)
    {
      foreach (var rule in _packagePathResolverRules)
      {
        if (rule.TryGetRelativePath(origin, out var relative))
        {
          return relative;
        }
      }

      // When no rule matches, or the rule array is empty, the path is returned unchanged in either
      // direction.
      return origin;
    }

    public string GetOriginPath(string relative)
    {
      foreach (var rule in _packagePathResolverRules)
      {
        if (rule.TryGetOriginPath(relative, out var origin))
        {
          return origin;
        }
      }

      return relative;
    }
  }
}
