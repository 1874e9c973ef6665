/*
 * Immutable holder that pairs a RemoteResourceMap with a flag recording whether that map was
 * updated; both fields are set once in the constructor.
 */
using BB.Features.Resources.Remote.Models;
using Core.Storage;
using Monosyne.Cryptography;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public class GetRemoteResourceMapResult
    {
        public readonly RemoteResourceMap Map;
        public readonly bool Updated;

        public GetRemoteResourceMapResult(RemoteResourceMap map, bool updated)
        {
            Map = map;

            Updated = updated;
        }
    }
}
