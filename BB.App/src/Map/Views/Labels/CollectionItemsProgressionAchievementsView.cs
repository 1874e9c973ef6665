/*
 * Drives a progression achievements label for collection items. It uses two state holders, one for
 * the achievements panel and one for the tier, plus a counter text and a remotely loaded
 * decoration. Unlike the other labels, it resolves every node directly in its constructor with
 * FindByIdAndVerify and does not override InitializeComponents. It also exposes the
 * collection_items_key_animation_point node as StartKeyAnimationPoint. Static states are set with
 * ToState, while the appearance and completion animations return cancellable tasks.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.City.Models;
using BB.Features.Decoration;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using PackageAttributes;

namespace BB.App.Map.Views.Labels
{
    [SceneResourceAttribute("builtin/hud/map", "collection_items_progression_achievements.object")]
    public class CollectionItemsProgressionAchievementsView : UiControl, ICollectionItemsProgressionAchievementsView
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
        
        /// <summary>
        /// Receives progress_static, complete_static, show_progress, show_complete_anim and hidden.
        /// </summary>
        private readonly IControlComponentHolder _achievementsStates;
        /// <summary>
        /// Receives bronze, silver or gold from SetTier.
        /// </summary>
        private readonly IControlComponentHolder _tierStates;
        private readonly AbstractTextRendererNode _statusText;
        
        public CollectionItemsProgressionAchievementsView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager) {
            _achievementsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("achievements_states");
            _tierStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_states");
            _statusText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("status_txt");
            
            StartKeyAnimationPoint = rootNode.FindByIdAndVerify<AbstractNode>("collection_items_key_animation_point");
            
            // The placeholder is only needed to attach the remote node, so it is kept in a local
            // variable rather than a field.
            var decorationPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("decoration_placeholder");
            _decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            decorationPlaceholder.AddChild(_decorationRemoteNode);
        }

        public string Placeholder => "achievements_placeholder";

        public AbstractNode StartKeyAnimationPoint { get; }

        public void SetCollected(int collectedAmount, int totalAmount) {
            _statusText.SetText($"{collectedAmount}/{totalAmount}");
        }

        /// <summary>
        /// Unlisted tiers send nothing, leaving the tier holder in its previous state.
        /// </summary>
        public void SetTier(CityTier tier) {
            switch (tier) {
                case CityTier.Bronze: {
                    _tierStates.ToState("bronze");
                    break;
                }
                case CityTier.Silver: {
                    _tierStates.ToState("silver");
                    break;
                }
                case CityTier.Gold: {
                    _tierStates.ToState("gold");
                    break;
                }
            }
        }

        /// <summary>
        /// Sets only the static state; the animated versions are separate methods.
        /// </summary>
        public void SetCompletedState(bool completed) {
            _achievementsStates.ToState(completed ? "complete_static" : "progress_static");
        }

        /// <summary>
        /// Appearance always uses show_progress here regardless of completion, unlike the starred
        /// label, which picks its state from its Completed flag.
        /// </summary>
        public Task ShowAppearanceAnimationAsync(CancellationToken token) {
            return _achievementsStates.ToStateAsync("show_progress", token);
        }

        public Task ShowCompleteAnimationAsync(CancellationToken token) {
            return _achievementsStates.ToStateAsync("show_complete_anim", token);
        }

        public void Hide() {
            _achievementsStates.ToState("hidden");
        }

        public void SetDecoration(string path) {
            _decorationRemoteNode.Path = path;
        }
    }
}
