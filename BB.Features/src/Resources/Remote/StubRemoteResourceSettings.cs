/*
 * Settings store that keeps nothing. Get returns a new empty list on every call, and Initialize,
 * Set, Update and Delete ignore their input. As a result, nothing written is ever read back.
 */
using System.Collections.Generic;
using RemoteResources;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote
{
    internal sealed class StubRemoteResourceSettings : IRemoteResourceSettings<string, RemoteResourcePackage>
    {
        public void Initialize()
        {
        }

        public List<RemoteResourcePackage> Get(string bundleId)
        {
            return new List<RemoteResourcePackage>();
        }

        public void Set(string bundleId, List<RemoteResourcePackage> resources)
        {
        }

        public void Update(RemoteResourcePackage resource)
        {
        }

        public void Delete(RemoteResourcePackage resource)
        {
        }
    }
}
