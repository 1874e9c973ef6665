/*
 * Pairs one checkpoint with a sequence of bundle ids for it.
 */
using PackageAttributes;
using System.Collections.Generic;

namespace BB.Features.Resources.Dynamic
{
    public interface ICheckpointAssetsPathProvider
    {
        Checkpoints Checkpoint { get; }
        IEnumerable<string> GetBundleIds();
    }
}
