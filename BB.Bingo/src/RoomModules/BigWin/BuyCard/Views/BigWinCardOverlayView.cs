/*
 * Wraps the bundle badge overlay asset. The constructor finds the state holder and the badge
 * placeholder, and puts into the placeholder a remote resource node sized to its rect, so setting
 * BadgePath loads the badge art there. The four public state methods each only switch the holder
 * to one named state, so whichever was called last decides what is shown.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.BuyCard.Views
{
    /// <summary>
    /// The big win badge over a bundle's cards: the badge art is loaded from its path into the
    /// badge placeholder, and the overlay's states show, hide, upgrade or downgrade it.
    /// </summary>
    internal class BigWinCardOverlayView : UiControl, IBigWinCardOverlayView
    {
        /// <summary>
        /// Passed as they are to the overlay_states holder; each must name one of that holder's
        /// states.
        /// </summary>
        private const string ShowState = "show";
        private const string HideState = "hide";
        private const string UpgradeState = "upgrade";
        private const string DowngradeState = "downgrade";

        private readonly IControlComponentHolder _states;
        private readonly RemoteResourceNode<RemoteResourceContentView> _badgeNode;

        public BigWinCardOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
            : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("overlay_states");
            var badgePlaceholder = rootNode.FindById<ContainerNode>("badge_ph");
            // The node takes the placeholder's bounds and scales its content uniformly to fit
            // them, keeping the art's aspect ratio.
            _badgeNode = new RemoteResourceNode<RemoteResourceContentView>(Game, loader, true)
            {
                BoundingRect = badgePlaceholder.BoundingRect,
                StretchMode = Monosyne.Renderers.StretchMode.Uniform
            };
            badgePlaceholder.AddChild(_badgeNode);
        }

        public string BadgePath
        {
            // Write-only: each new path is handed to the remote node, which loads the art from it.
            set => _badgeNode.Path = value;
        }

        public void ShowUpgraded()
        {
            _states.ToState(UpgradeState);
        }

        public void ShowDowngraded()
        {
            _states.ToState(DowngradeState);
        }

        public void Show()
        {
            _states.ToState(ShowState);
        }

        public void Hide()
        {
            _states.ToState(HideState);
        }
    }
}
