/*
 * Round summary view for an achievement win, bound to achievement_win.object in the builtin round
 * summary scene. The constructor finds the named nodes and builds a remote resource node sized to
 * the placeholder. ShowAsync points that node at the achievement's scene path by id, adds it to
 * the placeholder, sets the upper-cased name and moves the panel to its "achievement" state. The
 * collect and share events forward directly to the two buttons. The share buttons have their own
 * show and hide states, HideAchievementItem detaches the remote node, and OnDispose disposes it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using Download = BB.Assets.Download;

namespace BB.Bingo.RoomModules.Achievements.RoundSummary
{
    [SceneResource("builtin/bingo/round_summary", "achievement_win.object")]
    internal class AchievementStateView : RoundSummaryStateViewBase, IAchievementStateView
    {
        /// <summary>
        /// Created once and reused by every ShowAsync call. Its bounds are copied from the
        /// placeholder at construction and are not updated afterwards.
        /// </summary>
        private readonly Download.RemoteResourceNode<RemoteResourceContentView> _achievementItemView;

        private readonly ControlNode _achievementWin;
        private readonly ControlNode _collectShare;
        private readonly TtfTextNode2 _achievementNameTxt;
        private readonly AbstractButtonNode _collectOnlyButton;
        private readonly AbstractButtonNode _collectShareButton;
        private readonly ContainerNode _achievementPlaceholder;

        /// <summary>
        /// Handlers are added straight to the button's Clicked event, and this class stores none of
        /// them.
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

        public AchievementStateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Download.IRemoteResourceLoader remoteResourceLoader, Game game)
            : base(rootNode, contentManager)
        {
            _achievementWin = rootNode.FindByIdAndVerify<ControlNode>("achievement_win");

            _collectShare = _achievementWin.FindByIdAndVerify<ControlNode>("collect_share");
            _achievementNameTxt = _achievementWin.FindByIdAndVerify<TtfTextNode2>("achievement_name_txt");
            _collectOnlyButton = _collectShare.FindByIdAndVerify<AbstractButtonNode>("collect_only_btn");
            _collectShareButton = _collectShare.FindByIdAndVerify<AbstractButtonNode>("collect_share_btn");
            var achievementPlaceholderCont =
                _achievementWin.FindByIdAndVerify<ContainerNode>("achievement_placeholder_cont");
            _achievementPlaceholder =
                achievementPlaceholderCont.FindByIdAndVerify<ContainerNode>("achievement_placeholder");

            _achievementItemView = new Download.RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader)
            {
                BoundingRect = _achievementPlaceholder.BoundingRect
            };
        }

        public Task ShowShareButtonsAsync(CancellationToken token)
        {
            // Sends "default" to the state machine before moving to "btns_show", so the show
            // transition begins from the default state each time.
            _collectShare.StateMachine.SendEvent("default");

            return _collectShare.ToStateAsync("btns_show", token);
        }

        public Task HideShareButtonAsync(CancellationToken token)
        {
            return _collectShare.ToStateAsync("default", token);
        }

        public Task ShowAsync(string name, int id)
        {
            // The path is built from the numeric id, so id 12 loads
            // dynamic/features/achievements/12/scene.object.
            _achievementItemView.Path = string.Format("dynamic/features/achievements/{0}/scene.object", id);

            _achievementPlaceholder.AddChild(_achievementItemView);

            // The name must not be null. ToUpper without arguments uses the current culture.
            _achievementNameTxt.SetText(name.ToUpper());

            // No cancellation token is passed here, unlike in the share button methods.
            return _achievementWin.ToStateAsync("achievement");
        }

        public async Task HideAsync()
        {
            await _achievementWin.ToStateAsync("default");
        }

        public void HideAchievementItem()
        {
            // Only detaches the node. It stays alive for later ShowAsync calls until OnDispose
            // disposes it.
            _achievementItemView.RemoveFromParent();
        }

        protected override void OnDispose()
        {
            _achievementItemView.Dispose();

            base.OnDispose();
        }
    }
}
