using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Resources.Remote
{
    /// <summary>
    /// Represents a wrapper around container asset.
    /// Since we can't use movieclips as containers in easings we have to use real containers.
    /// These containers represents remote files and if we are trying to instantiate these assets
    /// we'll get embedded containers instead of their content.
    /// </summary>
    public class RemoteResourceContentView : ContentView
    {
        public RemoteResourceContentView(ContainerNode content, IHierarchicContentManager contentManager)
            : base(content, contentManager)
        {
        }
    }
}
