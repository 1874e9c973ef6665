/*
 * A concrete view that holds a root container node and the content manager it was loaded from,
 * with helpers that load JSON configs and scenes through that manager.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Assets
{
    public class ContentView : ContentViewBase
    {
        public override ContainerNode Content { get; }
        public readonly IHierarchicContentManager ContentManager;

        public ContentView(ContainerNode content, IHierarchicContentManager contentManager)
        {
            Content = content;
            ContentManager = contentManager;
        }

        protected TConfig LoadConfig<TConfig>(string name) where TConfig : new()
        {
            return ContentManager.LoadConfig<TConfig>(name);
        }

        protected TRootNode LoadScene<TRootNode>(string name) where TRootNode : AbstractNode
        {
            // The scene is loaded as AbstractNode and then cast, so asking for the wrong root type
            // throws InvalidCastException.
            return (TRootNode) ContentManager.Load<AbstractNode>(name);
        }
    }
}
