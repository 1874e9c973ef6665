/*
 * Maps a package id to a bundle id using the first rule, in enumeration order, that produces one.
 * When no rule matches, the package id itself names the bundle.
 */
namespace BB.Features.Resources.Remote.BundleGenerators
{
  using System.Collections.Generic;
  using Utils;

  internal class RemoteResourceBundleIdGenerator : IRemoteResourceBundleIdGenerator
  {
    private readonly IEnumerable<IRemoteResourceBundleGeneratorRule> _rules;

    public RemoteResourceBundleIdGenerator(IEnumerable<IRemoteResourceBundleGeneratorRule> rules)
    {
      _rules = rules;
    }

    public string GenerateBundleId(string id)
    {
      foreach (var rule in _rules)
      {
        if (rule.TryGenerate(id, out var bundle))
        {
          return bundle;
        }
      }

      return id;
    }
  }
}
