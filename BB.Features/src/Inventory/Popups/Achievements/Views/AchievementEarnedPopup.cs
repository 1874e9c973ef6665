/*
 * Shows the achievement-earned popup scene. The constructor puts a remotely loaded achievement
 * image and a rewards table into placeholder nodes, sets the title, hooks the continue button,
 * hides the close button, and hides the share checkbox when the session cannot share. Callers fill
 * it through SetAchievement and then SetCredits or SetCoins. Continue closes it with Share when
 * the checkbox is ticked, or Close otherwise. The constructor body needs the nodes that
 * InitializeComponents looks up by id to be set already.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Communication;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.RectangleExtension;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.Popups.Achievements.Views
{
    /// <summary>
    /// Binds the class to its scene folder and object file; the node ids looked up in
    /// InitializeComponents must exist in that scene.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/achievement_earned", "scene.object")]
    public class AchievementEarnedPopup : PopupWithFrame<AchievementEarnedResult>, IAchievementEarnedPopup
    {
        private const string TitleText = "GREAT JOB!";
        /// <summary>
        /// For example, name "First Win" and description "Win a game" give "First Win : Win a
        /// game".
        /// </summary>
        private const string SubHeaderTextFormat = "{0} : {1}";
        private const string CreditsText = "Credits";
        private const string CoinsText = "Coins!";
        
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly IRewardsTableView _rewardsView;

        /// <summary>
        /// Gives the credit and coin entries in the rewards table the PaddedHuge text mode; no
        /// other reward type is listed here.
        /// </summary>
        private static readonly Dictionary<RewardType, TextModes> TextModeSettings = new Dictionary<RewardType, TextModes>
        {
            [RewardType.Credits] = TextModes.PaddedHuge,
            [RewardType.Coins] = TextModes.PaddedHuge
        };
        
        public AchievementEarnedPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IRemoteResourceLoader remoteResourceLoader,
            IRewardsTableViewFactory rewardsViewFactory,
            AuthenticatedSession authenticatedSession) : base(rootNode, contentManager, uiFactory)
        {
            // Sized to the placeholder's bounds, so the loaded image fills the area reserved for
            // it in the scene.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader)
            {
                BoundingRect = _achievement_ph.BoundingRect,
            };
            _achievement_ph.AddChild(_remoteResourceNode);
            
            // The table takes the size of its placeholder, takes its icon size from the _icon_size
            // marker node, and justifies both ways.
            _rewardsView = rewardsViewFactory.Create(
                _rewards_icons_ph.BoundingRect.Size(),
                _icon_size.BoundingRect.Size(),
                hAlign: Monosyne.Layouts.Segments.SegmentAlignMode.Justify,
                vAlign: Monosyne.Layouts.Segments.SegmentAlignMode.Justify,
                textModeSettings:TextModeSettings);

            _rewards_icons_ph.AddChild(_rewardsView);

            Title = TitleText;
            _continue_btn.Clicked += OnContinueClicked;
            // Leaves the continue button as the only visible way to close, so every close goes
            // through OnContinueClicked's result.
            HideCloseButton();

            // The checkbox is hidden by sending "hide" to its state machine.
            if (!authenticatedSession.SupportsSharing)
            {
                Share_Hide();
            }
        }
        
        /// <summary>
        /// Both texts go into the single subheader line through SubHeaderTextFormat.
        /// </summary>
        public void SetAchievement(string name, string description, string achievementResourcePath)
        {
            _subheader_txt.SetText(string.Format(SubHeaderTextFormat, name, description));
            _remoteResourceNode.Path = achievementResourcePath;
        }

        /// <summary>
        /// Each call overwrites the label. If SetCoins follows, the label reads "Coins!" while both
        /// amounts remain in the table.
        /// </summary>
        public void SetCredits(long credits)
        {
            _reward_txt.SetText(CreditsText);
            _rewardsView.AddCredits(credits);
        }

        public void SetCoins(long coins)
        {
            _reward_txt.SetText(CoinsText);
            _rewardsView.AddCoins(coins);
        }

        /// <summary>
        /// Detaches and disposes the two nodes this class created before the base tears down the
        /// scene.
        /// </summary>
        protected override void OnDispose()
        {
            _achievement_ph.RemoveChild(_remoteResourceNode);
            _remoteResourceNode.Dispose();
            
            _rewards_icons_ph.RemoveChild(_rewardsView);
            _rewardsView.Dispose();
            
            base.OnDispose();
        }

        /// <summary>
        /// The checkbox state chosen at click time becomes the popup's result.
        /// </summary>
        private void OnContinueClicked()
        {
            AchievementEarnedResult result = _share.Checked ? AchievementEarnedResult.Share : AchievementEarnedResult.Close;
            DoClose(result);
        }

        /// <summary>
        /// The sync helpers send the event straight to the node's state machine; the Async variants
        /// go through SendEventAsync and return its task.
        /// </summary>
        private void Continue_btn_Up() => _continue_btn.StateMachine.SendEvent("up");
        private Task Continue_btn_Up_Async() => SendEventAsync(_continue_btn, "up");
        private void Share_Up() => _share.StateMachine.SendEvent("up");
        private Task Share_Up_Async() => SendEventAsync(_share, "up");
        private void Share_Hide() => _share.StateMachine.SendEvent("hide");
        private Task Share_Hide_Async() => SendEventAsync(_share, "hide");
        
        #pragma warning disable 0649
        private ButtonNode _continue_btn;
        private CheckBoxNode _share;
        private ControlNode _rewards_icons_ph;
        private ControlNode _icon_size;
        private BitmapTextNode _reward_txt;
        private ControlNode _achievement_ph;
        private BitmapTextNode _subheader_txt;
        private SoundNode _mc_sfxButtonSound;
        private MultilineBitmapTextNode _btn_title;
        #pragma warning restore 0649
        
        /// <summary>
        /// Most nodes are found under the root. The sound node is looked up inside the continue
        /// button and the title inside the share checkbox, so those two lookups depend on the
        /// earlier ones. The base call runs last.
        /// </summary>
        protected override void InitializeComponents()
        {
            _continue_btn = _rootNode.FindById<ButtonNode>("continue_btn");
            _share = _rootNode.FindById<CheckBoxNode>("share");
            _rewards_icons_ph = _rootNode.FindById<ControlNode>("rewards_icons_ph");
            _icon_size = _rootNode.FindById<ControlNode>("icon_size");
            _reward_txt = _rootNode.FindById<BitmapTextNode>("reward_txt");
            _achievement_ph = _rootNode.FindById<ControlNode>("achievement_ph");
            _subheader_txt = _rootNode.FindById<BitmapTextNode>("subheader_txt");
            _mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_title = _share.FindById<MultilineBitmapTextNode>("btn_title");
            base.InitializeComponents();
        }
    }
}
