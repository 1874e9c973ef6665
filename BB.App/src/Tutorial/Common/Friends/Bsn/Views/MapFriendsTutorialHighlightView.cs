/*
 * View over a tutorial highlight scene that exposes its "placeholder" container for content and
 * hides the "hand" node by moving its control to the "hide" state.
 */
namespace BB.App.Tutorial.Common.Friends.Bsn.Views
{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;

    internal class MapFriendsTutorialHighlightView: UiControl, IMapFriendsTutorialHighlightView, IDisposableOwner
    {
        public MapFriendsTutorialHighlightView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // The placeholder is looked up once at construction and kept for the view's lifetime.
            this.Placeholder = rootNode.FindByIdAndVerify<ContainerNode>("placeholder");
        }

        public ContainerNode Placeholder { get; }

        public Task HideAsync()
        {
            // Returns the state transition task, so callers that await it wait for the hand to
            // reach "hide".
            return this._rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("hand").ToStateAsync("hide");
        }
    }
}
