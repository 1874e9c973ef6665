/*
 * Key-based lookup, loading and unloading of content nodes, disposable as a whole.
 */
using System;

namespace ContentSystem
{
	public interface IContentProvider : IDisposable
	{
		bool Contains(string key);

		ContentNode Get(string key);

		bool Unload(string key);

		bool IsUsed(string key);
	}
}
