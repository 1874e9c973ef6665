/*
 * Runs the collection-complete screen of the round summary by moving two scene controls through
 * named states. The constructor finds the win control, its placeholders and the share panel's two
 * buttons by id. It also builds a remote postcard node sized to the postcard placeholder. The show
 * methods move the win control into its "coll_complete", "coll_complete_reward" and
 * "coll_complete_stamp" states, and HideCollectionCompleteAsync returns it to "default". The share
 * panel is shown and hidden separately, with a cancellation token. The collect and share events
 * forward straight to the buttons' Clicked events.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.City.Models;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views.RewardsTable;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Animations;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using Packages;
using CancellationToken = System.Threading.CancellationToken;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.CollectionCompleteState
{
    [SceneResource("builtin/bingo/round_summary", "coll_complete_win.object")]
    class CollectionCompleteStateView : RoundSummaryStateViewBase, ICollectionCompleteStateView
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardView;
        private readonly ControlNode _collectionCompleteWin;
        private readonly ControlNode _collectionShare;

        private readonly ContainerNode _postcardPlaceholder;
        private readonly ContainerNode _fieldPlaceholder;
        private readonly ContainerNode _awardSizePlaceholder;

        private readonly AbstractButtonNode _collectOnlyButton;
        private readonly AbstractButtonNode _collectShareButton;

        /// <summary>
        /// Handlers are added to and removed from the button's own Clicked event, and this class
        /// keeps no copy. Unsubscribing therefore needs the same delegate instance.
        /// </summary>
        public event Action CollectButtonClicked
        {
            add => _collectOnlyButton.Clicked += value;
            remove => _collectOnlyButton.Clicked -= value;
        }

        public event Action ShareButtonClicked
        {
            add => _collectShareButton.Clicked += value;
            remove => _collectShareButton.Clicked -= value;
        }

        /// <summary>
        /// Starts with an empty handler, so the Invoke in ShowCollectionCompletePostCardAsync works
        /// even when nobody has subscribed.
        /// </summary>
        public event Action<CityTier> LevelChanged = level => { };

        public CollectionCompleteStateView(ContainerNode rootNode
            , IHierarchicContentManager contentManager
            , IRemoteResourceLoader remoteResourceLoader
            , Game game
        )
            : base(rootNode, contentManager)
        {
            _collectionCompleteWin = rootNode.FindByIdAndVerify<ControlNode>(
                "coll_complete_win");

            _postcardPlaceholder = _collectionCompleteWin.FindByIdAndVerify<ContainerNode>(
                "postcard_placeholder");

            _collectionShare = _collectionCompleteWin.FindByIdAndVerify<ControlNode>(
                "collect_share");
            
            _fieldPlaceholder = _collectionCompleteWin.FindByIdAndVerify<ContainerNode>(
                "field_placeholder");
            
            _awardSizePlaceholder = _collectionCompleteWin.FindByIdAndVerify<ContainerNode>(
                "award_size_placeholder");
            
            _collectOnlyButton
                = _collectionShare.FindByIdAndVerify<AbstractButtonNode>("collect_only_btn");
            _collectShareButton
                = _collectionShare.FindByIdAndVerify<AbstractButtonNode>("collect_share_btn");

            // The size comes from the placeholder's rect as read here, at construction. The node
            // is attached to the placeholder only when the postcard is shown.
            _postcardView = new RemoteResourceNode<RemoteResourceContentView>(
                game,
                remoteResourceLoader,
                true) { BoundingRect = _postcardPlaceholder.BoundingRect };
        }

        /// <summary>
        /// These sizes let callers fit reward content to the award and field placeholders in the
        /// loaded scene.
        /// </summary>
        public Size RewardSize => _awardSizePlaceholder.BoundingRect.Size();
        public Size CityRewardsPlaceHolderSize => _fieldPlaceholder.BoundingRect.Size();

        public async Task ShowCollectionCompletePostCardAsync(int cityId, CityTier cityTier)
        {
            // Fills the package's format string with the city id, so each city resolves to its own
            // postcard resource.
            _postcardView.Path = string.Format(PackageList.BingoPostcardPathFormat, cityId);
            // The path is set before the node is attached, and both happen before the transition
            // that reveals the postcard.
            _postcardPlaceholder.AddChild(_postcardView);
            await _collectionCompleteWin.ToStateAsync("coll_complete");
            // Raised only after the "coll_complete" transition's task completes, passing the tier
            // given by the caller.
            LevelChanged.Invoke(cityTier);
        }

        public void SetRewardsView(IRewardsTableView view)
        {
            // CityRewardsPlaceHolderSize reports the size of this same field placeholder.
            _fieldPlaceholder.AddChild(view);
        }

        public Task ShowCollectionCompleteRewardsAsync()
            => _collectionCompleteWin.ToStateAsync("coll_complete_reward");

        public Task ShowCollectionCompleteStampAsync()
            => _collectionCompleteWin.ToStateAsync("coll_complete_stamp");

        public Task HideCollectionCompleteAsync()
        {
            return _collectionCompleteWin.ToStateAsync("default");
        }

        public Task ShowShareButtonsAsync(CancellationToken token)
        {
            // Sending "default" first resets the share panel, so the following "btns_show"
            // transition starts from the default state.
            _collectionShare.StateMachine.SendEvent("default");
            return _collectionShare.ToStateAsync("btns_show", token);
        }

        public Task HideShareButtonAsync(CancellationToken token)
        {
            // Hides the buttons by returning the share panel to "default", and the token is passed
            // on to that transition.
            return _collectionShare.ToStateAsync("default", token);
        }
    }
}
