/*
 * Exposes a ContentHierarchy by key: Get returns the node with one more usage, released later
 * through Dispose or Free, while Contains, Unload and IsUsed leave the count unchanged. Disposing
 * the provider disposes the hierarchy.
 */
using XLog;

namespace ContentSystem
{
	public class ContentProvider : IContentProvider
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("ContentProvider");

		private readonly ContentHierarchy _hierarchy;


		public ContentProvider(ContentHierarchy hierarchy)
		{
			_hierarchy = hierarchy;
		}


		public void Dispose()
		{
			_hierarchy.Dispose();
		}

		public bool Contains(string key)
		{
			return _hierarchy.Contains(key);
		}


		public ContentNode Get(string key)
		{
			return GetInternal(key, true).Use();
		}


		public bool Unload(string key)
		{
			ContentNode contentNode = GetInternal(key, false);
			if (contentNode != null)
			{
				// Unloads this manager's content without changing the node's usage count.
				contentNode.ContentManager.UnLoad();
				return true;
			}

			Log.Warn($"Failed to unload content manager[{key}], because it doesn't exist");
			return false;
		}


		public bool IsUsed(string key)
		{
			ContentNode contentNode = GetInternal(key, false);

			return contentNode != null && contentNode.IsUsed;
		}


		internal ContentNode GetInternal(string key, bool throwIfMissing)
		{
			return _hierarchy.Get(key, throwIfMissing);
		}
	}
}
