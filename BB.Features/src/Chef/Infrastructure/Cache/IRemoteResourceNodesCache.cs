/*
 * Declares a disposable, string-keyed store of remote resource nodes with a settable indexer and a
 * TryGetValue lookup that reports presence through its bool result.
 */
using System;
using BB.Assets.Download;
using BB.Features.Resources.Remote;

namespace BB.Features.Chef.Infrastructure.Cache
{
	internal interface IRemoteResourceNodesCache : IDisposable
	{
		RemoteResourceNode<RemoteResourceContentView> this[string key] { get; set; }

		bool TryGetValue(string key, out RemoteResourceNode<RemoteResourceContentView> view);
	}
}
