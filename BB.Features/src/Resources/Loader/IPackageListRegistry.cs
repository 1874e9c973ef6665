/*
 * Maps string keys to package attributes, and lists bundles either for a checkpoint or by any
 * predicate over the attributes.
 */
using PackageAttributes;
using System;
using System.Collections.Generic;

namespace BB.Features.Resources.Loader
{
    public interface IPackageListRegistry
    {
        IReadOnlyDictionary<string, PackageAttribute> Registry { get; }
        IEnumerable<string> GetBundles(Checkpoints checkpoint);
        IEnumerable<string> GetBundles(Func<PackageAttribute, bool> selector);
    }
}
