/*
 * Builds paths to flag scene objects in a dynamic flags bundle and reports that bundle as the only
 * one for the Inframap, Checkpoint03 and Checkpoint12 checkpoints.
 */
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using PackageAttributes;

namespace BB.Features.Inventory.UserInfo.Country
{
    internal class FlagPathResolver : IFlagPathResolver, ICheckpointAssetsPathProvider
    {
        private const string FlagBundleId = "dynamic/features/inventory/inventory_flags";

        public Checkpoints Checkpoint => Checkpoints.Inframap | Checkpoints.Checkpoint03 | Checkpoints.Checkpoint12;

        public IEnumerable<string> GetBundleIds()
        {
            yield return FlagBundleId;
        }

        public string GetFlagPath(string flagId)
        {
            // Example: "US" becomes dynamic/features/inventory/inventory_flags/us.object.
            return $"{FlagBundleId}/{flagId.ToLowerInvariant()}.object";
        }
    }
}
