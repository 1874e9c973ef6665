/*
 * Builds two lookup tables from the package list registry, one in each direction. Only packages
 * whose registry key, treated as the relative path, differs from their Origin are kept. Both Try
 * methods answer from these tables and report false for unknown paths or unchanged ones, leaving
 * the fallback to the caller.
 */
namespace BB.Features.Resources.Loader
{
  using System.Collections.Generic;
  using PackageAttributes;

  internal class FromPackageListPackagePathResolverRule : IPackagePathResolverRule
  {
    private readonly Dictionary<string, string> _exceptionsOrigin;
    private readonly Dictionary<string, string> _exceptionsRelative;

    public FromPackageListPackagePathResolverRule(IPackageListRegistry packageListRegistry)
    {
      _exceptionsOrigin = new Dictionary<string, string>();
      _exceptionsRelative = new Dictionary<string, string>();

      foreach (var keyValuePair in packageListRegistry.Registry)
      {
        var relative = keyValuePair.Key;
        var origin = keyValuePair.Value.Origin;

        // Packages whose key equals their Origin are skipped, so both tables stay empty when no
        // path is remapped.
        if (relative != origin)
        {
          // Indexer assignment lets a later duplicate origin overwrite an earlier one instead of
          // throwing.
          _exceptionsOrigin[origin] = relative;
          _exceptionsRelative[relative] = origin;
        }
      }
    }

    public bool TryGetRelativePath(string origin, out string relative)
    {
      if (_exceptionsOrigin.TryGetValue(origin, out var rel))
      {
        relative = rel;
        return true;
      }

      relative = null;
      return false;
    }

    public bool TryGetOriginPath(string relative, out string origin)
    {
      if (_exceptionsRelative.TryGetValue(relative, out var org))
      {
        origin = org;
        return true;
      }

      origin = null;
      return false;
    }
  }
}
