/*
 * Implements the Pyramid win panel on a scene subtree. It looks up the root, tile, golden tile and
 * jackpot state holders by id once, and exposes each step as a root state change: "show_pyramid",
 * "show_tile" and "show_bigwin", plus their hides. The show methods first set the inner content
 * state and fill placeholders or text synchronously, then return the root transition task. A
 * FlyRewardPointsComponent on the root node turns the two placeholder ids into world points for
 * the fly-reward points contract.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Vector2D = Monosyne.Vector2D;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary.Views
{
    internal class PyramidSummaryWinView : RoundSummaryPartialViewBase, IPyramidSummaryWinView
    {
        private const string FlyRewardStartPointPlaceholderId = "start_placeholder";
        private const string FlyRewardAnouncePointPlaceholderId = "reward_start_fly_ph";
        private readonly Monosyne.Scene.Components.IControlComponentHolder _rootStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tileContentStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tileGoldenStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _jackpotContentStates;
        private readonly ContainerNode _tileRoot;
        private readonly ContainerNode _jackpotRoot;
        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;

        public PyramidSummaryWinView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("item_summary");

            //Tile
            _tileRoot = rootNode.FindById<ContainerNode>("tile");
            // Both tiles have an "item_content" holder, so each is looked up from its own tile
            // root rather than from rootNode.
            _tileContentStates = _tileRoot.FindById<Monosyne.Scene.Components.IControlComponentHolder>("item_content");
            _tileGoldenStates = _tileRoot.FindById<Monosyne.Scene.Components.IControlComponentHolder>("golden_tile");

            //Jackpot
            _jackpotRoot = rootNode.FindById<ContainerNode>("tile_jackpot");
            _jackpotContentStates = _jackpotRoot.FindById<Monosyne.Scene.Components.IControlComponentHolder>("item_content");

            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
        }

        /// <summary>
        /// The reward type is ignored, so every reward uses the same "start_placeholder" point; the
        /// result comes straight from the component, as it does for the announce point below.
        /// </summary>
        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            return _flyRewardPointsComponent.TryCalculateLocalToWorldRewardPoint(FlyRewardStartPointPlaceholderId, out point);
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
        {
            return _flyRewardPointsComponent.TryCalculateLocalToWorldRewardPoint(FlyRewardAnouncePointPlaceholderId, out point);
        }     

        public Task ShowAsync()
        {
            return _rootStates.ToStateAsync("show_pyramid");
        }

        public Task HideAsync()
        {
            return _rootStates.ToStateAsync("hide_pyramid");
        }

        /// <summary>
        /// This only shows the golden overlay, and nothing in this class switches it back.
        /// </summary>
        public void SetGoldenState()
        {
            _tileGoldenStates.ToState("show");
        }

        /// <summary>
        /// The content state, placeholder view and value text are applied before the root
        /// transition starts, so the tile appears already filled. The "reward_ph" placeholder is
        /// looked up on every call.
        /// </summary>
        public Task ShowTileAsync(IContentView rewardView, string rewardDescription)
        {
            //Content
            _tileContentStates.ToState("reward");
            //Container
            _tileRoot.FindById<ContainerNode>("reward_ph").AddWithScaling(rewardView);
            //Description
            _tileRoot.FindById<AbstractTextRendererNode>("value").SetText(rewardDescription);
            return _rootStates.ToStateAsync("show_tile");
        }    

        /// <summary>
        /// Like ShowTileAsync, but selects the "promo" content and the "promo_ph" placeholder and
        /// sets no value text.
        /// </summary>
        public Task ShowPromoTileAsync(IContentView rewardView)
        {
            //Content
            _tileContentStates.ToState("promo");
            //Container
            _tileRoot.FindById<ContainerNode>("promo_ph").AddWithScaling(rewardView);

            return _rootStates.ToStateAsync("show_tile");
        }

        public Task HideTileAsync()
        {
            return _rootStates.ToStateAsync("hide_tile");
        }

        public Task ShowJackpotTileAsync(string rewardDescription)
        {
            return ShowJackpotTileInternalAsync(rewardDescription, "reward");
        }

        /// <summary>
        /// The promo view is placed before the shared helper switches the content to "promo", so it
        /// is in place when the tile shows.
        /// </summary>
        public Task ShowJackpotPromoTileAsync(string rewardDescription, IContentView promoView)
        {
            _jackpotRoot.FindById<ContainerNode>("promo_ph").AddWithScaling(promoView);

            return ShowJackpotTileInternalAsync(rewardDescription, "promo");
        }

        /// <summary>
        /// The jackpot tile's hide uses the "hide_bigwin" root state, matching "show_bigwin" in the
        /// show helper.
        /// </summary>
        public Task HideJackpotTileAsync()
        {
            return _rootStates.ToStateAsync("hide_bigwin");
        }

        /// <summary>
        /// Shared by both jackpot variants: containerState selects "reward" or "promo" content, and
        /// the credits text is written in both cases, promo tiles included.
        /// </summary>
        private Task ShowJackpotTileInternalAsync(string rewardDescription, string containerState)
        {
            //Content
            _jackpotContentStates.ToState(containerState);
            //Description
            _jackpotRoot.FindById<AbstractTextRendererNode>("value").SetText(rewardDescription);
            return _rootStates.ToStateAsync("show_bigwin");
        }
    }
}
