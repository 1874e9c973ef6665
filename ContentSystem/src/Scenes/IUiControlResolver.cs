/*
 * Turns a loaded scene component and its content manager into a UI control of type T.
 */
using Monosyne.Components;
using Monosyne.Content;

namespace ContentSystem.Scenes
{
	public interface IUiControlResolver
	{
		T Resolve<T>(GameComponent sceneObject, IHierarchicContentManager contentManager);
	}
}
