/*
 * Claims and unclaims resource paths, tells whether a path has usages, and exposes a
 * ResourceReleased event that carries a path.
 */
using System;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceUsageManager
    {
        event Action<string> ResourceReleased;

        void Claim(string path);
        void Unclaim(string path);
        bool HasUsages(string path);
    }
}
