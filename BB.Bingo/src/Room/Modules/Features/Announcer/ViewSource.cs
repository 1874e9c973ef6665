using System;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Announcer
{
    /// <summary>
    /// Makes the view over the loaded scene the way the UI factory makes any view: through the
    /// container's factory for the view type, with the same root node and content manager.
    /// </summary>
    internal class ViewSource<TView> : UiControl, IViewSource<TView>
    {
        public ViewSource(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IHierarchicContentManager, TView> viewFactory) : base(rootNode, contentManager)
        {
            Source = viewFactory(rootNode, contentManager);
        }

        public TView Source { get; }
    }
}
