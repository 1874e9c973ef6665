/*
 * Chat badge view that loads its badge scene from a remote resource path into a node of the given
 * size, scaled with aspect fit. Once the scene loads, it optionally switches the badge to its
 * "show" state and writes the amount into the scene's amount text.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.AchievementBadges.Views
{
    public class ChatBadgeView : ContentViewBase
    {
        private readonly bool _showAmount;
        private readonly int _amount;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        public ChatBadgeView(Game game, IRemoteResourceLoader loader, Size size, string path, bool showAmount, int amount)
        {
            _showAmount = showAmount;
            _amount = amount;

            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader, true)
            {
                BoundingRect = new Rectangle(size),
                StretchMode = StretchMode.AspectFit
            };
            
            // The handler is attached before Path is assigned, so it is in place before any load
            // for that path can finish.
            _remoteResourceNode.ViewLoaded += OnViewLoaded;
            
            _remoteResourceNode.Path = path;
        }

        /// <summary>
        /// The remote resource node itself is the content, so callers can place it before the scene
        /// has loaded.
        /// </summary>
        public override ContainerNode Content => _remoteResourceNode;

        protected override void OnDispose()
        {
            // Detaching the handler on dispose stops a load that finishes later from touching this
            // view.
            _remoteResourceNode.ViewLoaded -= OnViewLoaded;
            
            base.OnDispose();
        }

        private void OnViewLoaded(RemoteResourceContentView remoteResourceContentView)
        {
            var root = (ContainerNode)remoteResourceContentView.Content;

            ShowAmount(root);
        }

        /// <summary>
        /// If the amount is not to be shown, the loaded scene keeps its default state and its text
        /// is left alone.
        /// </summary>
        private void ShowAmount(AbstractNode root)
        {
            if (_showAmount)
            {
                root.FindById<IControlComponentHolder>("badge").ToState("show");
                
                // The amount is written as a plain integer, without the "#" prefix or the
                // separators that the profile view uses.
                root.FindById<AbstractTextRendererNode>("tf_amount").SetText(_amount.ToString());
            }
        }
    }
}
