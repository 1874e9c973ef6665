/*
 * Drives a city postcard popup. The constructor resolves its nodes by id from the scene once,
 * wires the close buttons, touch areas and play button, and hosts a remotely loaded postcard image
 * in a placeholder. Before showing, callers set properties and call the Set and Display methods,
 * which move child nodes into named visual states. The show and hide overrides then read Bonus,
 * BonusVisible, BonusActive, AutoLoad and CanLoad. Outcomes leave through events, and Disappearing
 * carries the last result of a close that was not cancelled.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Assets.Common;
using BB.Features.City.Models;
using BB.Features.Resources.Remote;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.Features.Postcard.Views;
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Models;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.TypeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Postcard.Views
{
    /// <summary>
    /// The constructor looks up every node it keeps by id inside this scene resource, so renaming
    /// an id in the scene means renaming it here too.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/postcard", "scene@.object")]
    public class PostcardPopup : Popup<PostcardResult>, IPostcardPopup
    {
        /// <summary>
        /// These texts are shown literally: CollectionText replaces the tier name for single-tier
        /// cities, and the other two become the play button title.
        /// </summary>
        private const string CollectionText = "Collection";
        private const string UnlockNowButtonText = "Unlock Now!";
        private const string PlayButtonText = "Play!";
        private readonly ICommonSounds _commonSounds;

        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;
        private readonly IControlComponentHolder _collectionPassIndicationStates;
        private readonly ControlNode _popupContainer;
        private readonly ControlNode _buttonContainer;
        private readonly ButtonNode _returnButton;
        private readonly ControlNode _p2;
        private readonly ControlNode _p1;
        private readonly ButtonNode _bonus;
        private readonly ButtonNode _back;
        private readonly ControlNode _rewards;
        private readonly ControlNode _collectionCont;
        private readonly WidgetNode _collectionTouch;
        private readonly WidgetNode _rewardsTouch;
        private readonly AbstractTextRendererNode _players;
        private readonly ControlNode _topMenu;
        private readonly ContainerNode _badgesPlaceholder;
        private readonly ContainerNode _starsPlaceholder;
        private readonly ContainerNode _featureBadgePlaceholder;
        private readonly IControlComponentHolder _banners;
        private readonly IControlComponentHolder _bg;
        private readonly ControlNode _unlockesAt;
        private readonly ButtonNode _playBtn;
        private readonly IControlComponentHolder _gainToUnlock;
        private readonly ContainerNode _badgePlaceholder;
        private readonly ContainerNode _itemsHolder;
        private readonly ContainerNode _iconSize;
        private readonly BitmapTextNode _tfRewards;
        private readonly AbstractTextRendererNode _tfCollection;
        private readonly ControlNode _collectionType;
        private readonly AbstractTextRendererNode _collection;
        private readonly AbstractTextRendererNode _cost;
        private readonly AbstractTextRendererNode _cityTitleTxt;
        private readonly AbstractTextRendererNode _xpTxt;
        private readonly AbstractTextRendererNode _btnTitle;
        private readonly ProgressBarNode _loading;
        private readonly IControlComponentHolder _magnifyingGlass;
        /// <summary>
        /// Only the write-only CityType setter assigns this. Cost and DisplayBonusElements branch
        /// on it, so set CityType before either, or they act on the enum's default value.
        /// </summary>
        private CityType _cityType;
        /// <summary>
        /// Set by the Closing handler only when a close is not cancelled, and handed to
        /// Disappearing in OnHiding; if no such close happened, the enum's default value is passed.
        /// </summary>
        private PostcardResult _currentResult;

        /// <summary>
        /// Every event starts with an empty delegate, so raising one with no subscribers, directly
        /// or through Invoke, needs no null check.
        /// </summary>
        public event Action Appeared = delegate { };
        public event Action<PostcardResult> Disappearing = delegate { };
        public event Action RewardsClicked = delegate { };
        public event Action LoadRequested = delegate { };
        public event Action PlayButtonClicked = delegate { };

        public PostcardPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader, ICommonSounds commonSounds, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;

            // Root-level lookups come first, because later lookups search inside these nodes
            // (popup container, button container, bonus, rewards and so on), which keeps each id
            // scoped to its parent.
            _collectionPassIndicationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_pass_indication");
            _popupContainer = _rootNode.FindByIdAndVerify<ControlNode>("popup_container");
            _buttonContainer = _rootNode.FindByIdAndVerify<ControlNode>("button_container");
            _returnButton = _rootNode.FindByIdAndVerify<ButtonNode>("return_button");
            _p2 = _rootNode.FindByIdAndVerify<ControlNode>("p2");
            _p1 = _rootNode.FindByIdAndVerify<ControlNode>("p1");

            // Kept local because it is needed only as the parent of _postcardNode further down.
            var placeholder = _popupContainer.FindByIdAndVerify<ContainerNode>("postcard_placeholder");
            _bonus = _popupContainer.FindByIdAndVerify<ButtonNode>("bonus");
            _back = _popupContainer.FindByIdAndVerify<ButtonNode>("back");

            _rewards = _popupContainer.FindByIdAndVerify<ControlNode>("rewards");
            _collectionCont = _popupContainer.FindByIdAndVerify<ControlNode>("collection_cont");
            _collectionTouch = _popupContainer.FindByIdAndVerify<WidgetNode>("collection_touch");
            _rewardsTouch = _popupContainer.FindByIdAndVerify<WidgetNode>("rewards_touch");

            _players = _popupContainer.FindByIdAndVerify<AbstractTextRendererNode>("players");

            _topMenu = _popupContainer.FindByIdAndVerify<ControlNode>("top_menu");
            // Local only to reach the city title text inside it.
            var cityProgressBanner = _popupContainer.FindByIdAndVerify<ControlNode>("gain_to_unlock_visual");

            _badgesPlaceholder = _popupContainer.FindByIdAndVerify<ContainerNode>("badges_placeholder");
            _starsPlaceholder = _popupContainer.FindByIdAndVerify<ContainerNode>("stars_placeholder");
            _featureBadgePlaceholder = _popupContainer.FindByIdAndVerify<ContainerNode>("feature_badge_placeholder");
            _bg = _popupContainer.FindByIdAndVerify<IControlComponentHolder>("bg");
            _banners = _popupContainer.FindByIdAndVerify<IControlComponentHolder>("banners");

            _unlockesAt = _buttonContainer.FindByIdAndVerify<ControlNode>("unlockes_at");
            _playBtn = _buttonContainer.FindByIdAndVerify<ButtonNode>("play_btn");
            _gainToUnlock = _buttonContainer.FindByIdAndVerify<IControlComponentHolder>("gain_to_unlock");

            _badgePlaceholder = _bonus.FindByIdAndVerify<ContainerNode>("badge_placeholder");

            _itemsHolder = _rewards.FindByIdAndVerify<ContainerNode>("items_holder");
            _iconSize = _rewards.FindByIdAndVerify<ContainerNode>("icon_size");
            _tfRewards = _rewards.FindByIdAndVerify<BitmapTextNode>("tf_rewards");

            _tfCollection = _collectionCont.FindByIdAndVerify<AbstractTextRendererNode>("tf_collection");
            _collectionType = _collectionCont.FindByIdAndVerify<ControlNode>("collection_type");
            _collection = _collectionCont.FindByIdAndVerify<AbstractTextRendererNode>("collection");
            _cost = _topMenu.FindByIdAndVerify<AbstractTextRendererNode>("cost");

            _cityTitleTxt = cityProgressBanner.FindByIdAndVerify<AbstractTextRendererNode>("city_title_txt");

            _xpTxt = _unlockesAt.FindByIdAndVerify<AbstractTextRendererNode>("xp_txt");
            _btnTitle = _playBtn.FindByIdAndVerify<AbstractTextRendererNode>("btn_title");
            _loading = _playBtn.FindByIdAndVerify<ProgressBarNode>("loading");
            _magnifyingGlass = _collectionType.FindByIdAndVerify<IControlComponentHolder>("magnifying_glass");

            // Starts the container at the origin; the Position and Scale setters move it later.
            _popupContainer.TransformModel.Position = Vector2D.Zero;

            // Back and bonus both end the popup with SwitchPostcardType and the return button with
            // Close, so the caller can tell a type switch from a plain dismissal.
            HandleCloseButton(_back, PostcardResult.SwitchPostcardType);
            HandleCloseButton(_bonus, PostcardResult.SwitchPostcardType);
            HandleCloseButton(_returnButton, PostcardResult.Close);

            // A cancelled close puts the container back into its "hide" state. Otherwise the
            // result is saved so OnHiding can report it through Disappearing.
            Closing += o =>
            {
                if (o.IsCancelled)
                {
                    _popupContainer.ToState("hide");
                }
                else
                {
                    _currentResult = o.Result;
                }
            };

            // Both touch areas share one handler, so a tap on either the collection block or the
            // rewards block raises RewardsClicked.
            _collectionTouch.TouchEvent += (node, @event) => OnCollectionTouch(node, @event);
            _rewardsTouch.TouchEvent += (node, @event) => OnCollectionTouch(node, @event);
            _playBtn.Clicked += OnPlayButtonClicked;

            // The postcard image node is created here and parented under the placeholder, but it
            // has no Path until PostcardUri is assigned.
            _postcardNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            placeholder.AddChild(_postcardNode);

            // Cleared so no scene text shows until the Players setter runs.
            _players.SetText(string.Empty);
            // The Enter key handler is attached to the play button only when the keyboard settings
            // ask for it.
            _playBtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            RewardsComponent = new RewardsComponent(_rewards);
        }

        /// <summary>
        /// Transform, Position and Scale all act on the popup container, not the root; P1 and P2
        /// read the current positions of the p1 and p2 nodes.
        /// </summary>
        public TransformModel Transform => _popupContainer.TransformModel;

        public Vector2D Position { set { _popupContainer.TransformModel.Position = value; } }
        public Vector2D Scale { set { _popupContainer.TransformModel.Scale = value; } }
        public Vector2D P1 => _p1.TransformModel.Position;
        public Vector2D P2 => _p2.TransformModel.Position;

        public ContainerNode BadgesContainer => _badgesPlaceholder;
        public ContainerNode ButtonBadgeContainer => _badgePlaceholder;
        public ContainerNode RewardsContainer => _itemsHolder;
        public ContainerNode StarsContainer => _starsPlaceholder;
        public BitmapTextNode RewardsTitle => _tfRewards;
        /// <summary>
        /// Measured from the icon_size node's bounding rectangle at the moment it is read.
        /// </summary>
        public Size RewardSize => _iconSize.BoundingRect.Size();
        public IRewardsComponent RewardsComponent { get; }

        public CityType CityType
        {
            set { _cityType = value; }
        }

        /// <summary>
        /// The label state depends on _cityType: Bingo shows "card_cost" and Slots shows "min_bet".
        /// For any other type the top menu keeps its current state, but the number is still
        /// written.
        /// </summary>
        public int Cost
        {
            set
            {
                switch (_cityType)
                {
                    case CityType.Bingo:
                        _topMenu.ToState("card_cost");
                        break;
                    case CityType.Slots:
                        _topMenu.ToState("min_bet");
                        break;
                }

                _cost.SetText(value.ToCommaSeparatedString());
            }
        }

        /// <summary>
        /// Write-only. Until it is set, the field shows the empty text assigned in the constructor.
        /// </summary>
        public int Players { set { _players.SetText(value.ToString()); } }

        /// <summary>
        /// These three flags are only read in OnShowed. Bonus chooses between HandleSpecial and
        /// HandleRegular, and BonusVisible and BonusActive matter only on the regular path.
        /// </summary>
        public bool BonusVisible { private get; set; }

        public bool BonusActive { private get; set; }

        public bool Bonus { private get; set; }

        /// <summary>
        /// CanLoad is read on each play click. AutoLoad is read in OnShowing, to pre-set the
        /// loading state, and in OnShowed, to raise LoadRequested.
        /// </summary>
        public bool CanLoad { get; set; }

        public bool AutoLoad { get; set; }

        public void SetFeatureBadgeReskin(IContentView reskinView)
        {
            _featureBadgePlaceholder.AddChild(reskinView);
        }

        /// <summary>
        /// Locks the play button and shows the level text. It leaves _gainToUnlock alone, so an
        /// earlier gain-to-unlock state stays until SetUnlocked resets it.
        /// </summary>
        public void SetUnlocksAt(int level, bool withAppearAnimation = false)
        {
            _playBtn.ToState("locked");
            _unlockesAt.ToState("show");
            _xpTxt.SetText(level.ToString());

            if (withAppearAnimation)
            {
                _buttonContainer.ToState("appear");
            }
        }

        /// <summary>
        /// This and SetUnlocksAfterCompleteCity differ only in the gain_to_unlock state, with or
        /// without stars; both lock the play button and show the city name.
        /// </summary>
        public void SetUnlocksAfterCollectStars(string cityName)
        {
            _playBtn.ToState("locked");
            _gainToUnlock.ToState("show_with_stars");
            _cityTitleTxt.SetText(cityName);
        }

        public void SetUnlocksAfterCompleteCity(string cityName)
        {
            _playBtn.ToState("locked");
            _gainToUnlock.ToState("show_without_stars");
            _cityTitleTxt.SetText(cityName);
        }

        /// <summary>
        /// Restores the play button to "up" and returns both lock indicators to "default", undoing
        /// any of the three lock setters.
        /// </summary>
        public void SetUnlocked(bool withAppearAnimation = false)
        {
            _playBtn.ToState("up");
            _unlockesAt.ToState("default");
            _gainToUnlock.ToState("default");

            if (withAppearAnimation)
            {
                _buttonContainer.ToState("appear");
            }
        }

        /// <summary>
        /// Writes value into the loading bar's numeric model alongside the fixed numbers 0 and 1,
        /// so callers pass a fraction such as 0.5 rather than a percentage.
        /// </summary>
        public void SetLoadCityProgress(float value)
        {
            _loading.Numeric.SetValues(0, value, 1);
        }

        /// <summary>
        /// For example, 3 of 10 collected shows "3/10"; the numbers are not checked against each
        /// other.
        /// </summary>
        public void SetCollected(int collectedAmount, int totalAmount)
        {
            _collection.SetText($"{collectedAmount}/{totalAmount}");
        }

        /// <summary>
        /// A single-tier city always gets "general", whatever tierNumber is. Otherwise 1 is bronze,
        /// 2 is silver, and both 3 and 4 are gold. Any other number leaves the glass in its
        /// previous state.
        /// </summary>
        public void SetCollectionCardTier(int tierNumber, bool cityHasOneTier)
        {
            _collectionType.ToState("card");
            if (cityHasOneTier)
            {
                _magnifyingGlass.ToState("general");
                return;
            }
            switch (tierNumber)
            {
                case 1:
                    _magnifyingGlass.ToState("bronze");
                    break;
                case 2:
                    _magnifyingGlass.ToState("silver");
                    break;
                case 3:
                case 4:
                    _magnifyingGlass.ToState("gold");
                    break;
            }
        }

        /// <summary>
        /// Unlike the card mapping, tier 4 here becomes "diamond" rather than gold; out-of-range
        /// numbers also leave the glass unchanged.
        /// </summary>
        public void SetCollectionPuzzleTier(int tierNumber, bool cityHasOneTier)
        {
            _collectionType.ToState("puzzle");
            if (cityHasOneTier)
            {
                _magnifyingGlass.ToState("general");
                return;
            }

            switch (tierNumber)
            {
                case 1:
                    _magnifyingGlass.ToState("bronze");
                    break;
                case 2:
                    _magnifyingGlass.ToState("silver");
                    break;
                case 3:
                    _magnifyingGlass.ToState("gold");
                    break;
                case 4:
                    _magnifyingGlass.ToState("diamond");
                    break;
            }
        }
        /// <summary>
        /// Forces the "bonus" glass state whatever the tier and leaves _collectionType as it is,
        /// then writes the label text.
        /// </summary>
        public void SetBonusCollectionTier(string tierName, bool cityHasOneTier)
        {
            _magnifyingGlass.ToState("bonus");
            SetCollectionTierText(tierName, cityHasOneTier);
        }

        /// <summary>
        /// For example, a single-tier city shows "Collection", while a multi-tier city shows the
        /// tierName passed in.
        /// </summary>
        public void SetCollectionTierText(string tierName, bool cityHasOneTier)
        {
            _tfCollection.SetText(cityHasOneTier ? CollectionText : tierName);
        }

        /// <summary>
        /// Assigning the path is what hands the postcard image to the remote resource node to load.
        /// </summary>
        public string PostcardUri
        {
            set { _postcardNode.Path = value; }
        }

        /// <summary>
        /// Sets the touch area's Disabled flag and the block's visual state together.
        /// SetCollectionTouchEnabled separately toggles WidgetState during show and hide, so both
        /// settings apply to the same node.
        /// </summary>
        public void SetCollectionsVisible(bool isVisible)
        {
            _collectionTouch.Disabled = !isVisible;
            _collectionCont.ToState(isVisible ? "default" : "hide");
        }

        public void SetRewardsVisible(bool isVisible)
        {
            _rewardsTouch.Disabled = !isVisible;
            _rewards.ToState(isVisible ? "default" : "hide");
        }

        /// <summary>
        /// The early access and elite methods each pair a play button title with a banner state;
        /// only the locked early access variant shows "Unlock Now!".
        /// </summary>
        public void DisplayEarlyAccessLockedControls()
        {
            _btnTitle.SetText(UnlockNowButtonText);
            _banners.ToState("early_access_locked");
        }

        public void DisplayEarlyAccessUnlockedControls()
        {
            _btnTitle.SetText(PlayButtonText);
            _banners.ToState("early_access");
        }

        public void DisplayEliteControls()
        {
            _btnTitle.SetText(PlayButtonText);
            _banners.ToState("elite");
        }

        public void DisplayBonusElements()
        {
            // Slots cities get the "gold" background; every other city type gets "default".
            _bg.ToState(_cityType == CityType.Slots ? "gold" : "default");
        }

        public void ShowPassIndication()
        {
            _collectionPassIndicationStates.ToState("on_pass");
        }

        public void HidePassIndication()
        {
            _collectionPassIndicationStates.ToState("off_pass");
        }

        /// <summary>
        /// Order matters here. It first waits for the button container's appear animation, then
        /// configures the bonus or back button, starts auto-loading, enables the touch areas and
        /// finally raises Appeared, so listeners see a fully ready popup.
        /// </summary>
        protected override async void OnShowed()
        {
            await _buttonContainer.ToStateAsync("appear");

            if (Bonus)
            {
                HandleSpecial();
            }
            else
            {
                HandleRegular();
            }

            if (AutoLoad)
            {
                LoadRequested.Invoke();
            }

            SetCollectionTouchEnabled(true);

            Appeared.Invoke();
        }

        /// <summary>
        /// Touch areas stay disabled from showing until OnShowed re-enables them. With AutoLoad,
        /// the play button enters "loading" early, ahead of the LoadRequested raised in OnShowed.
        /// </summary>
        protected override async void OnShowing()
        {
            _popupContainer.ToState("default");
            _returnButton.ToState("default");
            SetCollectionTouchEnabled(false);

            if (AutoLoad)
            {
                await _playBtn.ToStateAsync("loading");
            }
        }

        /// <summary>
        /// Empties the bonus button, animates the return button and button container out, and
        /// disables touches. It then reports the result saved by the Closing handler.
        /// </summary>
        protected override void OnHiding()
        {
            _bonus.ToState("empty");

            _returnButton.ToState("animation");

            _buttonContainer.ToState("disappear");

            SetCollectionTouchEnabled(false);

            Disappearing(_currentResult);
        }

        /// <summary>
        /// The event and button sound come first. With CanLoad, the button shows "loading" and
        /// LoadRequested is raised while the popup stays open. Otherwise the button is marked
        /// disabled, reset to "up" and the popup closes with StartGame.
        /// </summary>
        private async void OnPlayButtonClicked()
        {
            PlayButtonClicked();
            _commonSounds.PlayButtonSound();

            if (CanLoad)
            {
                await _playBtn.ToStateAsync("loading");

                LoadRequested();
            }
            else
            {
                _playBtn.WidgetState = WidgetState.Disabled;
                _playBtn.ToState("up");

                DoClose(PostcardResult.StartGame);
            }
        }

        /// <summary>
        /// Only a TapEvent counts; every other touch event from either area is ignored.
        /// </summary>
        private void OnCollectionTouch(WidgetNode node, AbstractTouchEvent e)
        {
            if (e is TapEvent)
            {
                RewardsClicked();
            }
        }

        /// <summary>
        /// BonusVisible picks the look ("up" or "empty") and BonusActive picks interactivity. For
        /// example, visible but inactive draws the button while its widget state is Disabled.
        /// </summary>
        private void HandleRegular()
        {
            _bonus.ToState(BonusVisible ? "up" : "empty");
            _bonus.WidgetState = BonusActive ? WidgetState.Normal : WidgetState.Disabled;
        }

        /// <summary>
        /// Bonus mode only brings up the back button; the bonus button's state is left as it was.
        /// </summary>
        private void HandleSpecial()
        {
            _back.ToState("up");
        }

        /// <summary>
        /// One chained assignment gives both touch areas the same WidgetState, so they cannot drift
        /// apart.
        /// </summary>
        private void SetCollectionTouchEnabled(bool enabled)
        {
            _collectionTouch.WidgetState = _rewardsTouch.WidgetState = enabled ? WidgetState.Normal : WidgetState.Disabled;
        }
    }
}
