/*
 * A collection-complete popup that shows a city postcard, the collection tier, a tier slider and
 * one row per reward, then resolves according to the share checkbox. The constructor places a
 * remote-resource node in the postcard placeholder. SetCity gives that node its path, and
 * SetCollection picks the subtitle and builds the slider. Each reward setter calls AddRewardsView,
 * which appends a container holding its own rewards table to the rewards layout. Continue closes
 * with Unit when share is checked and cancels otherwise, and OnDispose detaches and disposes what
 * those calls added.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Inventory.CustomDaubers;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Collections.Generic;
using System.Threading.Tasks;
using static BB.MonosyneExt.NodeExtensions;
using Rectangle = Monosyne.Rectangle;
using Size = Monosyne.Size;
using static BB.Assets.ContentViewExtensions;
using static Monosyne.Fsm.BaseStateExtension;
using static BB.MonosyneExt.TypeExtensions;
using Monosyne.Layouts.Segments;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    [SceneResource("builtin/features/popups/shared/collection_complete", "scene.object")]
    public class CollectionCompletePopup : PopupWithFrame<Unit>, ICollectionCompletePopup
    {
        /// <summary>
        /// These are the reward types shown with Western digits, and the map is passed to the table
        /// factory for every reward row this popup creates.
        /// </summary>
        private static readonly Dictionary<RewardType, TextModes> TextModeSettings =
            new Dictionary<RewardType, TextModes>
            {
                { RewardType.Credits, TextModes.WesternDigits },
                { RewardType.DailyCredits, TextModes.WesternDigits },
                { RewardType.Coins, TextModes.WesternDigits },
                { RewardType.DailyCoins, TextModes.WesternDigits },
            };

        private const string TitleText = "COLLECTION COMPLETE!";
        private const string BronzeCollection = "Bronze Collection";
        private const string SilverCollection = "Silver Collection";
        private const string GoldCollection = "Gold Collection";

        private readonly IUiFactory _uiFactory;
        private readonly IRewardsTableViewFactory _rewardsViewFactory;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        /// <summary>
        /// Kept parallel to _rewardsViews: AddRewardsView appends to both in one call, so index i
        /// in each list belongs to the same row, and OnDispose pairs them by that index.
        /// </summary>
        private readonly List<IRewardContainerView> _rewardsContainerViews;
        private readonly List<IRewardsTableView> _rewardsViews;

        /// <summary>
        /// Created in SetCollection and stays null until then.
        /// </summary>
        private ICityLevelSliderView _cityTier;

        private ButtonNode _continue_btn;
        private CheckBoxNode _share;
        private ControlNode _rewards_ph;
        private BitmapTextNode _earned_txt;
        private BitmapTextNode _city_title_txt;
        private ControlNode _postcard_placeholder;
        private ControlNode _city_lock;
        private ControlNode _tiers_ph;
        private BitmapTextNode _subheader_txt;
        private SoundNode _mc_sfxButtonSound;
        private MultilineBitmapTextNode _btn_title;
        private LinearLayoutGroupNode _rewards_layout;

        public CollectionCompletePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory,
            IRewardsTableViewFactory rewardsViewFactory, IRemoteResourceLoader remoteResourceLoader,
            ICommonSounds commonSounds) : base(rootNode, contentManager, uiFactory)
        {
            _uiFactory = uiFactory;
            _rewardsViewFactory = rewardsViewFactory;
            // This body reads _postcard_placeholder, _share and _continue_btn, so
            // InitializeComponents must have assigned them before it runs. The remote node copies
            // the placeholder's bounds so the postcard fills it.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = _postcard_placeholder.BoundingRect
            };
            _postcard_placeholder.AddChild(_remoteResourceNode);

            _rewardsContainerViews = new List<IRewardContainerView>();
            _rewardsViews = new List<IRewardsTableView>();

            Title = TitleText;

            // Here the share checkbox only plays a sound, and its checked state is read later in
            // OnContinueClicked.
            _share.Clicked += commonSounds.PlayCheckBoxSound;
            _continue_btn.Clicked += OnContinueClicked;
        }

        /// <summary>
        /// SetCity writes _city_title_txt and SetCollection writes _subheader_txt, so the call
        /// order does not matter.
        /// </summary>
        public void SetCity(string name, string postcardResourcePath)
        {
            _city_title_txt.SetText(name);
            _remoteResourceNode.Path = postcardResourcePath;
        }

        public void SetCollection(CityTier tier)
        {
            // Bronze is the default, so any tier other than Silver or Gold gets the Bronze title;
            // for example, CityTier.Gold gives "Gold Collection".
            var title = BronzeCollection;
            switch (tier)
            {
                case CityTier.Silver:
                    title = SilverCollection;
                    break;
                case CityTier.Gold:
                    title = GoldCollection;
                    break;
            }
            _subheader_txt.SetText(title);

            // The slider starts with both the user tier and the arrow on the collection tier. Its
            // buttons and arrow are turned off so it only displays, and it is scaled to fill the
            // tiers placeholder.
            _cityTier = _uiFactory.Create<ICityLevelSliderView>(true)
                                  .WithCurrentUserTier(tier)
                                  .WithInitialArrowTier(tier);
            _cityTier.SetButtonsState(false);
            _cityTier.SetArrowState(false);
            _cityTier.Scale(_tiers_ph.BoundingRect.Size(), StretchMode.Fill);
            _tiers_ph.AddChild(_cityTier);
        }

        public void SetCredits(long credits)
        {
            // Each setter adds a separate row, so calling SetCredits and then SetCoins gives two
            // rows side by side in the layout.
            AddRewardsView(rv => rv.AddCredits(credits));
        }

        public void SetDailyCredits(long credits)
        {
            AddRewardsView(rv => rv.AddDailyCredits(credits));
        }

        public void SetCoins(long coins)
        {
            AddRewardsView(rv => rv.AddCoins(coins));
        }

        public void SetDailyCoins(long coins)
        {
            AddRewardsView(rv => rv.AddDailyCoins(coins));
        }

        public void SetDauber(int dauberId)
        {
            // Daubers and avatar frames use the big icon size, and the dauber is always drawn in
            // red.
            AddRewardsView(rv => rv.AddDauber(dauberId, CustomDauberColors.Red), false);
        }

        public void SetAvatarFrame(int frameId)
        {
            AddRewardsView(rv => rv.AddAvatarFrame(frameId), false);
        }

        protected override void OnDispose()
        {
            // Each child is removed from its parent before it is disposed, undoing the nesting
            // built in AddRewardsView: first the table leaves its container, then the container
            // leaves the layout.
            _postcard_placeholder.RemoveChild(_remoteResourceNode);
            _remoteResourceNode.Dispose();

            for (var i = 0; i < _rewardsContainerViews.Count; i++)
            {
                _rewardsContainerViews[i].RewardPlaceholder.RemoveChild(_rewardsViews[i]);
                _rewardsViews[i].Dispose();

                _rewards_layout.RemoveChild(_rewardsContainerViews[i].AsBoundsLayoutNode());
                _rewardsContainerViews[i].Dispose();
            }

            _tiers_ph.RemoveChild(_cityTier);
            _cityTier.DisposeIfNotNull();

            base.OnDispose();
        }

        private void AddRewardsView(System.Action<IRewardsTableView> prepareRewardsView, bool isSmallIcon = true)
        {
            var rewardView = _uiFactory.Create<IRewardContainerView>(true);

            _rewardsContainerViews.Add(rewardView);

            // The icon size comes from marker nodes in the container's scene: RewardIconSize by
            // default, or BigRewardIconSize when isSmallIcon is false.
            var iconSize = isSmallIcon ? rewardView.RewardIconSize : rewardView.BigRewardIconSize;
            var rewardsView = _rewardsViewFactory.Create(rewardView.RewardSize, iconSize,
                                                         SegmentAlignMode.Center, SegmentAlignMode.Center,
                                                         TextModeSettings);
            _rewardsViews.Add(rewardsView);

            // The table is filled before it goes into the container and the container goes into
            // the layout, so the row is complete when the layout places it.
            prepareRewardsView(rewardsView);
            rewardView.RewardPlaceholder.AddChild(rewardsView);
            _rewards_layout.AddLayoutElementAsChild<BoundsLayoutElementNode>(rewardView.AsBoundsLayoutNode());
        }

        private void OnContinueClicked()
        {
            // A checked share box completes the popup with Unit.Nothing, and an unchecked one
            // cancels it. The caller therefore tells share from no share by whether the popup
            // completed.
            if (_share.Checked)
            {
                DoClose(Unit.Nothing);
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// These helpers send named events to the scene's state machines, either at once or
        /// awaitable through SendEventAsync.
        /// </summary>
        private void Continue_btn_Up() { _continue_btn.StateMachine.SendEvent("up"); }
        private Task Continue_btn_Up_Async() => SendEventAsync(_continue_btn, "up");
        private void Share_Up() { _share.StateMachine.SendEvent("up"); }
        private Task Share_Up_Async() => SendEventAsync(_share, "up");
        private void Share_Hide() { _share.StateMachine.SendEvent("hide"); }
        private Task Share_Hide_Async() => SendEventAsync(_share, "hide");
        private void City_lock_Unlocked() { _city_lock.StateMachine.SendEvent("unlocked"); }
        private Task City_lock_Unlocked_Async() => SendEventAsync(_city_lock, "unlocked");
        private void City_lock_Locked() { _city_lock.StateMachine.SendEvent("locked"); }
        private Task City_lock_Locked_Async() => SendEventAsync(_city_lock, "locked");

        protected override void InitializeComponents()
        {
            _continue_btn = _rootNode.FindById<ButtonNode>("continue_btn");
            _share = _rootNode.FindById<CheckBoxNode>("share");
            _rewards_ph = _rootNode.FindById<ControlNode>("rewards_ph");
            _earned_txt = _rootNode.FindById<BitmapTextNode>("earned_txt");
            _city_title_txt = _rootNode.FindById<BitmapTextNode>("city_title_txt");
            _postcard_placeholder = _rootNode.FindById<ControlNode>("postcard_placeholder");
            _city_lock = _rootNode.FindById<ControlNode>("city_lock");
            _tiers_ph = _rootNode.FindById<ControlNode>("tiers_ph");
            _subheader_txt = _rootNode.FindById<BitmapTextNode>("subheader_txt");
            // The sound, the share label and the rewards layout are searched under their parent
            // nodes rather than under the root.
            _mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_title = _share.FindById<MultilineBitmapTextNode>("btn_title");
            _rewards_layout = _rewards_ph.FindById<LinearLayoutGroupNode>("rewards_layout");
            base.InitializeComponents();
        }
    }
}
