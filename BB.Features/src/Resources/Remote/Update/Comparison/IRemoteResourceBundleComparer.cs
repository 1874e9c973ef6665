/*
 * Compares the old and new bundle sequences and returns their differences as a change container
 * model.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using System.Collections.Generic;

namespace BB.Features.Resources.Remote.Update.Comparison
{
    public interface IRemoteResourceBundleComparer
    {
        RemoteResourceChangeContainerModel Compare(IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> oldBundles, IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> newBundles);
    }
}
