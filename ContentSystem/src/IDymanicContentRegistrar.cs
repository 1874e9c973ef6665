/*
 * Adds and removes content nodes at runtime under a slash-separated path key.
 */
using Monosyne.Content;

namespace ContentSystem
{
	public interface IDymanicContentRegistrar
	{
		void RegisterContent(string path, IHierarchicContentManager contentManager, bool ensureHierarchy = true);
		void UnregisterContent(string path, bool withChildren);
	}
}
