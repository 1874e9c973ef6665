namespace BB.Features.Resources.Loader
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using PackageAttributes;

  /// <summary>
  /// Represents a registry of packages declared as public static fields of a package list type.
  /// </summary>
  public class PackageListRegistry : IPackageListRegistry
  {
    private readonly Dictionary<string, PackageAttribute> _registry;

    /// <summary>
    /// Initializes a new instance of <see cref="PackageListRegistry"/>.
    /// </summary>
    /// <param name="packageListType">A package list declaration. A class whose public static fields marked with <see cref="PackageAttribute"/> name the packages.</param>
    public PackageListRegistry(Type packageListType)
    {
      // Only public static fields are scanned; a field with PackageAttribute must hold a string,
      // otherwise the cast throws.
      var fields = packageListType
        .GetRuntimeFields()
        .Where(f => f.IsPublic && f.IsStatic);

      _registry = new Dictionary<string, PackageAttribute>();

      foreach (var field in fields)
      {
        var attribute = field.GetCustomAttribute<PackageAttribute>();

        if (attribute != null)
        {
          var key = (string) field.GetValue(null);
          // Duplicate field values overwrite one another, keeping the last attribute read.
          _registry[key] = attribute;
        }
      }
    }

    public IReadOnlyDictionary<string, PackageAttribute> Registry => _registry;

    public IEnumerable<string> GetBundles(Checkpoints checkpoint)
    {
      // Checkpoints are flags; a bundle matches when it shares any flag with the requested
      // checkpoint.
      return GetBundles(v => (v.Checkpoint & checkpoint) != 0);
    }

    public IEnumerable<string> GetBundles(Func<PackageAttribute, bool> selector)
    {
      return Registry.Values
        .Where(selector)
        .Select(v => v.Origin);
    }
  }
}
