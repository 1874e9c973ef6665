/*
 * View for the pass use animation. It finds the "use_animation" state holder and the card and
 * puzzle placeholders. The three start methods move that holder into "show_left", "show_center" or
 * "show_right", and each returns the awaitable transition with the caller's token. The two setters
 * add an item view as a child of the matching placeholder, and the controller picks between them
 * by collection type.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.WindowsPhone.Scene.Components;

namespace BB.Features.CollectionPass.UseAnimation.Views
{
    public class CollectionPassUseAnimationView : ContentView, ICollectionPassUseAnimationView
    {
        private readonly IControlComponentHolder _useAnimationNode;
        private readonly ContainerNode _collectionPlaceholder;
        private readonly ContainerNode _puzzlePlaceholder;

        public CollectionPassUseAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _useAnimationNode = rootNode.FindByIdAndVerify<IControlComponentHolder>("use_animation");
            _collectionPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("collection_placeholder");
            _puzzlePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("puzzle_placeholder");
        }

        public Task StartAnimationFromLeftAsync(System.Threading.CancellationToken token)
        {
            return _useAnimationNode.ToStateAsync("show_left", token);
        }

        public Task StartAnimationFromCenterAsync(System.Threading.CancellationToken token)
        {
            return _useAnimationNode.ToStateAsync("show_center", token);
        }

        public Task StartAnimationFromRightAsync(System.Threading.CancellationToken token)
        {
            return _useAnimationNode.ToStateAsync("show_right", token);
        }

        public void SetCollectionCardView(IContentView view)
        {
            // The view is added as a child here; the controller calls only one of the two setters
            // for each animation.
            _collectionPlaceholder.AddChild(view);
        }

        public void SetCollectionPuzzleView(IContentView view)
        {
            _puzzlePlaceholder.AddChild(view);
        }
    }
}
