using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Scene.Renderers
{
    /// <summary>
    /// How a node cut out of a dedicated render (the tutorial fade) is drawn:
    /// WithRestrictionProps keeps the node's own input restrictions, so its widgets stay clickable.
    /// </summary>
    public enum SceneRenderSettings
    {
        WithRestrictionProps,
    }

    /// <summary>
    /// A node's filter for a dedicated render; CreateExclusion cuts the node out of it.
    /// </summary>
    public class SceneRenderFilter
    {
        private readonly AbstractNode _node;

        public SceneRenderFilter(AbstractNode node, SceneRenderSettings settings)
        {
            _node = node;
        }

        public IDedicatedRenderExclusion CreateExclusion()
        {
            return new WidgetsFromRegularExclusion(_node, true);
        }
    }

    public static class SceneRenderFilterExtensions
    {
        public static SceneRenderFilter GetSceneRenderFilter(this AbstractNode node, SceneRenderSettings settings)
        {
            return new SceneRenderFilter(node, settings);
        }
    }
}
