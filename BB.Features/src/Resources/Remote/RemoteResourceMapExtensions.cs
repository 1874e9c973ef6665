/*
 * A map is valid only when it is non-null and its Packages collection is neither null nor empty.
 */
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public static class RemoteResourceMapExtensions
    {
        public static bool IsValid(this RemoteResourceMap map)
        {
            return map != null && !map.Packages.IsNullOrEmpty();
        }
    }
}
