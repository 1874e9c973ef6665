/*
 * Drives the gift-center inbox panel, which has three gift holders: holder 0 for credits, holder 1
 * for power-ups and holder 2 for slot spins. The constructor builds one GiftPanel per holder, each
 * with five item views and the holder's own placeholders, texts and state-switching callbacks. It
 * also turns button, checkbox and info-tap input into the RequestReward, Claim and ClaimAll
 * events. Callers then push state back in by reward type, through UpdateTimer, UpdateGiftState,
 * ShowGifts and CollectRewardAsync, all of which go through GetPanel. Loading and LoadingAll hand
 * out disposables that lock a holder's claim controls and show its spinner until every open handle
 * for it has been released. WithAnimationLayer has to be called before fly animations or tooltips
 * are used, because it supplies the target nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Views.GiftItems;
using BB.Features.Models.Rewards;
using BB.Features.Overlays.Views;
using BB.Features.OneReward;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.GiftCenter.Views
{
    /// <summary>
    /// Binds the view to the free_gifts_holder scene object. Every node field below is resolved
    /// from that scene in InitializeComponents.
    /// </summary>
    [SceneResource("external/features/gift_center/gift_center", "free_gifts_holder.object")]
    public class InboxContentView : UiControl, IInboxContentView
    {
        /// <summary>
        /// Plays the click sound for the three send-back checkboxes. OnDispose uses the same
        /// delegate to unsubscribe them.
        /// </summary>
        private readonly ICommonSounds _sounds;
        /// <summary>
        /// Number of item views per panel. It has to match the five item_ph_0 to item_ph_4
        /// placeholders that each holder array lists in the constructor.
        /// </summary>
        private const int ItemsCount = 5;
        /// <summary>
        /// Token in the header template that UpdateHeader replaces with the regular hours, or
        /// removes in boost mode.
        /// </summary>
        private const string ReplaceHours = "#hours#";
        private readonly GiftPanel _creditsPanel;
        private readonly GiftPanel _powerUpsPanel;
        private readonly GiftPanel _freeSpinsPanel;
        private readonly GenericGiftCenterTooltip _genericTooltip;
        private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;
        /// <summary>
        /// One open-handle counter per reward type (0 credits, 1 power-ups, 2 slot spins), used by
        /// Loading to decide when a holder's spinner can be hidden again.
        /// </summary>
        private readonly int[] _loadingCounter = new int[3];

        /// <summary>
        /// These five nodes are all null until WithAnimationLayer runs. CollectRewardAsync and
        /// ShowTooltip read them.
        /// </summary>
        private ContainerNode _animationLayer;
        private AbstractNode _creditsFlyTarget;
        private AbstractNode _powerupsFlyTarget;
        private AbstractNode _spinsFlyTarget;
        /// <summary>
        /// Set by an info button's Clicked event and consumed by ShowTooltip, so a tooltip only
        /// opens for a tap that came with a click.
        /// </summary>
        private bool _onInfoClicked;
        private ContainerNode _tooltipPlaceholder;

        private ControlNode _slot_bg;
        private ControlNode _free_gift_holder_2;
        private ControlNode _free_gift_holder_1;
        private ControlNode _free_gift_holder_0;
        private ControlNode _title_states;
        private ButtonNode _claim_all;
        private ControlNode _speed_up_anim;
        private TtfTextNode _free_gift_holder_0_message_txt;
        private TtfTextNode _free_gift_holder_1_message_txt;
        private TtfTextNode _free_gift_holder_2_message_txt;
        private BitmapTextNode _title_txt;
        private BitmapTextNode _reg_hours_txt;
        private BitmapTextNode _boost_hours_txt;
        private ContainerNode _spinner_ph;
        private SoundNode _mc_sfxButtonSound;
        private ControlNode _free_gift_holder_2_item_ph_4;
        private ControlNode _free_gift_holder_1_item_ph_4;
        private ControlNode _free_gift_holder_0_item_ph_4;
        private ControlNode _free_gift_holder_2_item_ph_3;
        private ControlNode _free_gift_holder_1_item_ph_3;
        private ControlNode _free_gift_holder_0_item_ph_3;
        private ControlNode _free_gift_holder_2_item_ph_2;
        private ControlNode _free_gift_holder_1_item_ph_2;
        private ControlNode _free_gift_holder_0_item_ph_2;
        private ControlNode _free_gift_holder_2_item_ph_1;
        private ControlNode _free_gift_holder_1_item_ph_1;
        private ControlNode _free_gift_holder_0_item_ph_1;
        private ControlNode _free_gift_holder_2_item_ph_0;
        private ControlNode _free_gift_holder_1_item_ph_0;
        private ControlNode _free_gift_holder_0_item_ph_0;
        private ControlNode _free_gift_holder_2_icon;
        private ControlNode _free_gift_holder_1_icon;
        private ControlNode _free_gift_holder_0_icon;
        private CheckBoxNode _free_gift_holder_2_send_back_checkbox;
        private CheckBoxNode _free_gift_holder_1_send_back_checkbox;
        private CheckBoxNode _free_gift_holder_0_send_back_checkbox;
        private ButtonNode _free_gift_holder_2_claim_btn;
        private ButtonNode _free_gift_holder_1_claim_btn;
        private ButtonNode _free_gift_holder_0_claim_btn;
        private ButtonNode _free_gift_holder_2_info_btn;
        private ButtonNode _free_gift_holder_1_info_btn;
        private ButtonNode _free_gift_holder_0_info_btn;
        private IReadOnlyCollection<BitmapTextNode> _claim_all_btn_txt;
        private IReadOnlyCollection<SpriteNode> _claim_all_mcSparcleEffect;
        private ButtonNode _free_gift_holder_2_icon_request_btn;
        private ButtonNode _free_gift_holder_1_icon_request_btn;
        private ButtonNode _free_gift_holder_0_icon_request_btn;
        private IReadOnlyCollection<BitmapTextNode> _free_gift_holder_2_send_back_checkbox_btn_txt;
        private IReadOnlyCollection<BitmapTextNode> _free_gift_holder_1_send_back_checkbox_btn_txt;
        private IReadOnlyCollection<BitmapTextNode> _free_gift_holder_0_send_back_checkbox_btn_txt;
        private ControlNode _free_gift_holder_2_claim_btn_btn_states;
        private ControlNode _free_gift_holder_1_claim_btn_btn_states;
        private ControlNode _free_gift_holder_0_claim_btn_btn_states;
        private ContainerNode _free_gift_holder_2_claim_btn_spinner_ph;
        private ContainerNode _free_gift_holder_1_claim_btn_spinner_ph;
        private ContainerNode _free_gift_holder_0_claim_btn_spinner_ph;
        private SoundNode _free_gift_holder_2_claim_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_2_info_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_1_claim_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_1_info_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_0_claim_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_0_info_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_2_icon_request_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_1_icon_request_btn_mc_sfxButtonSound;
        private SoundNode _free_gift_holder_0_icon_request_btn_mc_sfxButtonSound;
        private BitmapTextNode _free_gift_holder_2_claim_btn_btn_states_btn_txt_white;
        private BitmapTextNode _free_gift_holder_1_claim_btn_btn_states_btn_txt_white;
        private BitmapTextNode _free_gift_holder_0_claim_btn_btn_states_btn_txt_white;
        private BitmapTextNode _free_gift_holder_2_claim_btn_btn_states_btn_txt_yellow;
        private BitmapTextNode _free_gift_holder_1_claim_btn_btn_states_btn_txt_yellow;
        private BitmapTextNode _free_gift_holder_0_claim_btn_btn_states_btn_txt_yellow;
        private ContainerNode _free_gift_holder_2_claim_btn_btn_states_trs_icon_ph;
        private ContainerNode _free_gift_holder_1_claim_btn_btn_states_trs_icon_ph;
        private ContainerNode _free_gift_holder_0_claim_btn_btn_states_trs_icon_ph;

        /// <summary>
        /// The node fields are assigned only in InitializeComponents, and this body reads them
        /// straight away, so that lookup has to have happened by the time the body runs.
        /// </summary>
        public InboxContentView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUiFactory uiFactory, ICommonSounds sounds, IOneRewardTierViewFactory oneRewardTierViewFactory) 
                : base(rootNode, contentManager)
        {
            _sounds = sounds;
            _oneRewardTierViewFactory = oneRewardTierViewFactory;

            // Each array holds exactly ItemsCount fresh item views. ToArray gets the count as a
            // capacity hint, and the views are paired by position with the placeholder array of
            // the same holder.
            var creditItems = Enumerable.Range(0, ItemsCount)
                .Select(_ => uiFactory.Create<CreditItem>()).ToArray<IGiftItem>(ItemsCount);
            var powerUpItems = Enumerable.Range(0, ItemsCount)
                .Select(_ => uiFactory.Create<PowerUpItem>()).ToArray<IGiftItem>(ItemsCount);
            var freeSpinItems = Enumerable.Range(0, ItemsCount)
                .Select(_ => uiFactory.Create<FreeSpinItem>()).ToArray<IGiftItem>(ItemsCount);

            _genericTooltip = uiFactory.Create<GenericGiftCenterTooltip>();

            // Placeholder order 0 to 4 fixes which item view is shown in which slot of the holder.
            var creditsPlaceholders = new[] {_free_gift_holder_0_item_ph_0, _free_gift_holder_0_item_ph_1, _free_gift_holder_0_item_ph_2,
                _free_gift_holder_0_item_ph_3, _free_gift_holder_0_item_ph_4};
            var powerupsPlaceholders = new[] { _free_gift_holder_1_item_ph_0, _free_gift_holder_1_item_ph_1,
                _free_gift_holder_1_item_ph_2, _free_gift_holder_1_item_ph_3, _free_gift_holder_1_item_ph_4 };
            var freeSpinsPlaceholders = new[] { _free_gift_holder_2_item_ph_0, _free_gift_holder_2_item_ph_1,
                _free_gift_holder_2_item_ph_2, _free_gift_holder_2_item_ph_3, _free_gift_holder_2_item_ph_4 };

            // The credits panel is the only one that gets the three extra animation callbacks: the
            // claim-button icon switch and the yellow and white countdown text animations. The two
            // other panels are built without them.
            _creditsPanel = new GiftPanel(creditItems, creditsPlaceholders,
                _free_gift_holder_0_message_txt, _free_gift_holder_0_claim_btn_btn_states_btn_txt_yellow,
                _free_gift_holder_0_claim_btn_btn_states_btn_txt_white,
                Free_gift_holder_0_icon_Request, Free_gift_holder_0_icon_Icon,
                () =>
                {
                    Free_gift_holder_0_claim_btn_Up();
                    Free_gift_holder_0_send_back_checkbox_Up();
                },
                () =>
                {
                    Free_gift_holder_0_claim_btn_Dis();
                    Free_gift_holder_0_send_back_checkbox_Dis();
                },
                PodFlyAnimations.CreditsAnimation, PlayCreditsPrsAnimationAsync, AccentCountdownTextAsync, AnimateCountdownTextAsync);
            _powerUpsPanel = new GiftPanel(powerUpItems, powerupsPlaceholders,
                _free_gift_holder_1_message_txt, _free_gift_holder_1_claim_btn_btn_states_btn_txt_yellow,
                _free_gift_holder_1_claim_btn_btn_states_btn_txt_white,
                Free_gift_holder_1_icon_Request, Free_gift_holder_1_icon_Icon,
                () =>
                {
                    Free_gift_holder_1_claim_btn_Up();
                    Free_gift_holder_1_send_back_checkbox_Up();
                },
                () =>
                {
                    Free_gift_holder_1_claim_btn_Dis();
                    Free_gift_holder_1_send_back_checkbox_Dis();
                },
                PodFlyAnimations.PowerupsAnimation);
            _freeSpinsPanel = new GiftPanel(freeSpinItems, freeSpinsPlaceholders,
                _free_gift_holder_2_message_txt, _free_gift_holder_2_claim_btn_btn_states_btn_txt_yellow,
                _free_gift_holder_2_claim_btn_btn_states_btn_txt_white,
                Free_gift_holder_2_icon_Request, Free_gift_holder_2_icon_Icon,
                () =>
                {
                    Free_gift_holder_2_claim_btn_Up();
                    Free_gift_holder_2_send_back_checkbox_Up();
                },
                () =>
                {
                    Free_gift_holder_2_claim_btn_Dis();
                    Free_gift_holder_2_send_back_checkbox_Dis();
                },
                PodFlyAnimations.SpinsAnimation);
            
            // Each claim button reads its checkbox when clicked, so Claim carries the checkbox
            // state at click time and not at construction time.
            _claim_all.Clicked += ClaimAllOnClicked;
            _free_gift_holder_0_claim_btn.Clicked += () => Claim(RewardType.Credits, _free_gift_holder_0_send_back_checkbox.Checked);
            _free_gift_holder_1_claim_btn.Clicked += () => Claim(RewardType.Powerups, _free_gift_holder_1_send_back_checkbox.Checked);
            _free_gift_holder_2_claim_btn.Clicked += () => Claim(RewardType.SlotSpins, _free_gift_holder_2_send_back_checkbox.Checked);

            // RequestReward has no default handler, unlike Claim and ClaimAll, so these request
            // clicks rely on a subscriber being attached first.
            _free_gift_holder_0_icon_request_btn.Clicked += () => RequestReward(RewardType.Credits);
            _free_gift_holder_1_icon_request_btn.Clicked += () => RequestReward(RewardType.Powerups);
            _free_gift_holder_2_icon_request_btn.Clicked += () => RequestReward(RewardType.SlotSpins);

            _free_gift_holder_0_send_back_checkbox.Clicked += _sounds.PlayButtonSound;
            _free_gift_holder_1_send_back_checkbox.Clicked += _sounds.PlayButtonSound;
            _free_gift_holder_2_send_back_checkbox.Clicked += _sounds.PlayButtonSound;

            // Every spinner placeholder gets its own loading view and starts hidden. Loading and
            // LoadingAll toggle only the Hidden flag afterwards.
            _spinner_ph.AddChild(uiFactory.Create<ILoadingView>());
            _spinner_ph.Hidden = true;

            _free_gift_holder_0_claim_btn_spinner_ph.AddChild(uiFactory.Create<ILoadingView>());
            _free_gift_holder_0_claim_btn_spinner_ph.Hidden = true;

            _free_gift_holder_1_claim_btn_spinner_ph.AddChild(uiFactory.Create<ILoadingView>());
            _free_gift_holder_1_claim_btn_spinner_ph.Hidden = true;

            _free_gift_holder_2_claim_btn_spinner_ph.AddChild(uiFactory.Create<ILoadingView>());
            _free_gift_holder_2_claim_btn_spinner_ph.Hidden = true;

            // The panel's Gift is read inside the lambda, so the tooltip shows the senders of
            // whatever gift the panel holds when the tap happens.
            _free_gift_holder_0_info_btn.TouchEvent += (_, e) => e.FilterEvent<TapEvent>(te => ShowTooltip(te, _creditsPanel.Gift));
            _free_gift_holder_1_info_btn.TouchEvent += (_, e) => e.FilterEvent<TapEvent>(te => ShowTooltip(te, _powerUpsPanel.Gift));
            _free_gift_holder_2_info_btn.TouchEvent += (_, e) => e.FilterEvent<TapEvent>(te => ShowTooltip(te, _freeSpinsPanel.Gift));
            
            // The tooltip depends on this flag already being set when the TapEvent handler above
            // runs. A tap that reaches ShowTooltip without it does nothing.
            _free_gift_holder_0_info_btn.Clicked += () => _onInfoClicked = true;
            _free_gift_holder_1_info_btn.Clicked += () => _onInfoClicked = true;
            _free_gift_holder_2_info_btn.Clicked += () => _onInfoClicked = true;
        }

        /// <summary>
        /// Puts a new tier icon view into the credits claim button's icon placeholder, scaled with
        /// StretchMode.Up, and then switches the button's state machine to mult_switch_start. The
        /// returned task comes from that state event.
        /// </summary>
        private Task PlayCreditsPrsAnimationAsync()
        {
            var pictureView = _oneRewardTierViewFactory.CreateIconView();
            _free_gift_holder_0_claim_btn_btn_states_trs_icon_ph.AddWithScaling(pictureView, StretchMode.Up);
            return Free_gift_holder_0_claim_btn_btn_states_MultSwitchStart_Async();
        }

        /// <summary>
        /// Sends text_anim_yellow to the credits claim button's state node. The credits panel
        /// receives this as its accent callback.
        /// </summary>
        private Task AccentCountdownTextAsync()
        {
            return Free_gift_holder_0_claim_btn_btn_states_TextAnimYellow_Async();
        }
        
        /// <summary>
        /// Sends text_anim_white to the same state node, as the credits panel's countdown animation
        /// callback.
        /// </summary>
        private Task AnimateCountdownTextAsync()
        {
            return Free_gift_holder_0_claim_btn_btn_states_TextAnimWhite_Async();
        }

        /// <summary>
        /// Only holders whose send-back checkbox is checked are listed, always in the order
        /// credits, power-ups, slot spins. For example, with checkboxes 0 and 2 checked the event
        /// gets [Credits, SlotSpins]. With none checked, ClaimAll is still raised, with an empty
        /// array.
        /// </summary>
        private void ClaimAllOnClicked()
        {
            List<RewardType> rewards = new List<RewardType>(3);

            if(_free_gift_holder_0_send_back_checkbox.Checked) rewards.Add(RewardType.Credits);
            if(_free_gift_holder_1_send_back_checkbox.Checked) rewards.Add(RewardType.Powerups);
            if(_free_gift_holder_2_send_back_checkbox.Checked) rewards.Add(RewardType.SlotSpins);
            
            ClaimAll(rewards.ToArray());
        }

        /// <summary>
        /// These events are raised by the button handlers wired in the constructor. Claim and
        /// ClaimAll start with no-op handlers, so raising them with no subscribers is harmless.
        /// </summary>
        public event Action<RewardType> RequestReward;
        public event Action<RewardType[]> ClaimAll = a => { };
        public event Action<RewardType, bool> Claim = (a, b) => { };

        /// <summary>
        /// Puts the title into its empty state. No header text is changed.
        /// </summary>
        public void WithNonSocialFeaturesView()
        {
            Title_states_Empty();
        }

        /// <summary>
        /// A null, empty or whitespace boostedHours selects the default title, and the hours are
        /// written into the header itself. For example, "Free gifts every #hours# h" with "8"
        /// becomes "Free gifts every 8 h". Otherwise the boost title state is used: the token is
        /// removed from the header, and the regular and boosted hours go into their own text nodes.
        /// </summary>
        public void UpdateHeader(string header, string regularHours, string boostedHours)
        {
            if (string.IsNullOrWhiteSpace(boostedHours))
            {
                Title_states_Default();
                _title_txt.SetText(header.Replace(ReplaceHours, regularHours));
            }
            else
            {
                Title_states_Boost();
                _title_txt.SetText(header.Replace(ReplaceHours, string.Empty));
                _reg_hours_txt.SetText(regularHours);
                _boost_hours_txt.SetText(boostedHours);
            }
        }

        /// <summary>
        /// Switches the claim-all button's state machine between up and dis. It does not touch
        /// BlockEvents, which LoadingAll controls separately.
        /// </summary>
        public void ClaimAllEnabled(bool enabled)
        {
            if(enabled) 
                Claim_all_Up();
            else 
                Claim_all_Dis();
        }

        /// <summary>
        /// GetPanel returns null for reward types other than the three handled ones, so such calls
        /// are ignored here and in the other forwarding methods.
        /// </summary>
        public void UpdateTimer(RewardType reward, TimeSpan timeSpan)
        {
            var panel = GetPanel(reward);
            panel?.UpdateTimer(timeSpan);
        }

        /// <summary>
        /// Being async void, this cannot be awaited. Callers get control back at the first await
        /// inside the panel update, and completion or failure of that update is not reported to
        /// them.
        /// </summary>
        public async void UpdateGiftState(RewardType reward, GiftDto gift)
        {
            var panel = GetPanel(reward);
            if(panel != null) await panel.UpdateStateAsync(gift);
        }

        public void ShowGifts(RewardType reward, GiftDto gift)
        {
            var panel = GetPanel(reward);
            panel?.ShowItems(gift);
        }

        /// <summary>
        /// All three reward types map to a panel, so GetPanel cannot return null here and the calls
        /// need no null check.
        /// </summary>
        public void HideGifts()
        {
            GetPanel(RewardType.Credits).HideItems();
            GetPanel(RewardType.Powerups).HideItems();
            GetPanel(RewardType.SlotSpins).HideItems();
        }

        /// <summary>
        /// Flies the panel's items into the shared animation layer towards the target for this
        /// reward, with leave passed through to the panel. It needs WithAnimationLayer to have been
        /// called, since both the layer and the target come from there. Unknown reward types
        /// complete at once.
        /// </summary>
        public async Task CollectRewardAsync(RewardType reward, GiftDto gift, int leave)
        {
            var panel = GetPanel(reward);
            if (panel != null)
            {
                AbstractNode target = GetTarget(reward);
                await panel.FlyToTargetAsync(_animationLayer, target, leave);
            }
        }

        /// <summary>
        /// Maps a reward type to its panel. This fixes the holder mapping used across the class:
        /// credits to holder 0, power-ups to holder 1, slot spins to holder 2.
        /// </summary>
        private GiftPanel GetPanel(RewardType reward)
        {
            switch (reward)
            {
                case RewardType.Credits:
                    return _creditsPanel;
                case RewardType.Powerups:
                    return _powerUpsPanel;
                case RewardType.SlotSpins:
                    return _freeSpinsPanel;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Detaches the shared sound handler from the checkboxes, disposes the tooltip and the
        /// three panels this view created, and calls the base disposal last.
        /// </summary>
        protected override void OnDispose()
        {
            _free_gift_holder_0_send_back_checkbox.Clicked -= _sounds.PlayButtonSound;;
            _free_gift_holder_1_send_back_checkbox.Clicked -= _sounds.PlayButtonSound;;
            _free_gift_holder_2_send_back_checkbox.Clicked -= _sounds.PlayButtonSound;;
            _genericTooltip.Dispose();
            _creditsPanel.Dispose();
            _powerUpsPanel.Dispose();
            _freeSpinsPanel.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Keeps references to nodes owned by the animation layer: the fly placeholder, one fly
        /// target per reward type, and the tooltip placeholder. A later call replaces all five.
        /// </summary>
        public void WithAnimationLayer(AnimationLayer animationLayer)
        {
            _animationLayer = animationLayer.FlyPlaceholder;
            _creditsFlyTarget = animationLayer.CreditsFlyTarget;
            _powerupsFlyTarget = animationLayer.PowerUpsFlyTarget;
            _spinsFlyTarget = animationLayer.SpinsFlyTarget;
            _tooltipPlaceholder = animationLayer.TooltipPlaceholder;
        }

        /// <summary>
        /// Picks the counter slot, claim button, checkbox and spinner placeholder of the holder for
        /// this reward type. Any other reward type throws NotSupportedException before anything is
        /// changed.
        /// </summary>
        public IDisposable Loading(RewardType rewardType)
        {
            int counterIndex;

            ContainerNode loadingPlaceholder;
            ButtonNode button;
            CheckBoxNode checkBox;

            switch (rewardType)
            {
                case RewardType.Credits:
                    counterIndex = 0;
                    button = _free_gift_holder_0_claim_btn;
                    checkBox = _free_gift_holder_0_send_back_checkbox;
                    loadingPlaceholder = _free_gift_holder_0_claim_btn_spinner_ph;
                    break;
                case RewardType.Powerups:
                    counterIndex = 1;
                    button = _free_gift_holder_1_claim_btn;
                    checkBox = _free_gift_holder_1_send_back_checkbox;
                    loadingPlaceholder = _free_gift_holder_1_claim_btn_spinner_ph;
                    break;
                case RewardType.SlotSpins:
                    counterIndex = 2;
                    button = _free_gift_holder_2_claim_btn;
                    checkBox = _free_gift_holder_2_send_back_checkbox;
                    loadingPlaceholder = _free_gift_holder_2_claim_btn_spinner_ph;
                    break;
                default:
                    throw new NotSupportedException(rewardType.ToString());
            }

            // Handles are counted and not just flagged, so overlapping operations on one holder
            // keep it locked. For example, two Loading(Credits) calls bring slot 0 to 2, disposing
            // one brings it to 1 and the spinner stays visible, and disposing the second brings it
            // to 0 and unlocks the holder.
            Interlocked.Increment(ref _loadingCounter[counterIndex]);

            // Every call shows the spinner and blocks input, even when the holder is already
            // locked, so these lines are idempotent.
            loadingPlaceholder.Hidden = false;
            button.BlockEvents = true;
            checkBox.BlockEvents = true;

            // The returned handle's action decrements the same slot, and only the decrement that
            // reaches zero hides the spinner and unblocks the button and checkbox.
            return new DisposableSource(() =>
            {
                int count = Interlocked.Decrement(ref _loadingCounter[counterIndex]);
                if (count == 0)
                {
                    loadingPlaceholder.Hidden = true;
                    button.BlockEvents = false;
                    checkBox.BlockEvents = false;
                }
            });
        }

        /// <summary>
        /// Takes one Loading handle per holder, so each holder's counter goes up by one. It also
        /// blocks the claim-all button and shows its spinner.
        /// </summary>
        public IDisposable LoadingAll()
        {
            var creditsLoading = Loading(RewardType.Credits);
            var powerupsLoading = Loading(RewardType.Powerups);
            var spinsLoading = Loading(RewardType.SlotSpins);

            _claim_all.BlockEvents = true;
            _spinner_ph.Hidden = false;

            // Releases the three per-holder handles first, so each holder unlocks only if no other
            // handle for it is open. The claim-all button and spinner are not counted, and are
            // restored directly.
            return new DisposableSource(() =>
            {
                creditsLoading.Dispose();
                powerupsLoading.Dispose();
                spinsLoading.Dispose();

                _claim_all.BlockEvents = false;
                _spinner_ph.Hidden = true;
            });
        }

        /// <summary>
        /// Hides the shared tooltip whatever panel opened it.
        /// </summary>
        public void HideTooltip()
        {
            _genericTooltip.Hide();
        }

        /// <summary>
        /// Clears the click flag before checking the gift, so a tap on a holder with no gift or no
        /// senders still uses up the flag. The tooltip opens at the tap's world location inside the
        /// tooltip placeholder from WithAnimationLayer.
        /// </summary>
        private void ShowTooltip(TapEvent touchEvent, GiftDto gift)
        {
            if (_onInfoClicked)
            {
                _onInfoClicked = false;
                if (gift != null && !gift.senders.IsNullOrEmpty())
                {
                    _genericTooltip.SetUsersText(gift.senders);
                    _genericTooltip.ShowInWorldPosition(_tooltipPlaceholder, touchEvent.Touch.Location);
                }
            }
        }

        /// <summary>
        /// Returns the fly target stored by WithAnimationLayer for this reward type, or null for
        /// other types.
        /// </summary>
        private AbstractNode GetTarget(RewardType reward)
        {
            switch (reward)
            {
                case RewardType.Credits:
                    return _creditsFlyTarget;
                case RewardType.Powerups:
                    return _powerupsFlyTarget;
                case RewardType.SlotSpins:
                    return _spinsFlyTarget;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each of these helpers sends one named event to a node's state machine. Icon and Request
        /// are given to the panels as callbacks, and Up and Dis are combined in the constructor's
        /// enable and disable lambdas.
        /// </summary>
        private void Free_gift_holder_2_icon_Icon()
        {
            _free_gift_holder_2_icon.StateMachine.SendEvent("icon");
        }

        private void Free_gift_holder_2_icon_Request()
        {
            _free_gift_holder_2_icon.StateMachine.SendEvent("request");
        }

        private void Free_gift_holder_2_send_back_checkbox_Up()
        {
            _free_gift_holder_2_send_back_checkbox.StateMachine.SendEvent("up");
        }

        private void Free_gift_holder_2_send_back_checkbox_Dis()
        {
            _free_gift_holder_2_send_back_checkbox.StateMachine.SendEvent("dis");
        }

        private void Free_gift_holder_2_claim_btn_Up()
        {
            _free_gift_holder_2_claim_btn.StateMachine.SendEvent("up");
        }

        private void Free_gift_holder_2_claim_btn_Dis()
        {
            _free_gift_holder_2_claim_btn.StateMachine.SendEvent("dis");
        }

        private void Free_gift_holder_1_icon_Icon()
        {
            _free_gift_holder_1_icon.StateMachine.SendEvent("icon");
        }

        private void Free_gift_holder_1_icon_Request()
        {
            _free_gift_holder_1_icon.StateMachine.SendEvent("request");
        }

        private void Free_gift_holder_1_send_back_checkbox_Up()
        {
            _free_gift_holder_1_send_back_checkbox.StateMachine.SendEvent("up");
        }

        private void Free_gift_holder_1_send_back_checkbox_Dis()
        {
            _free_gift_holder_1_send_back_checkbox.StateMachine.SendEvent("dis");
        }

        private void Free_gift_holder_1_claim_btn_Up()
        {
            _free_gift_holder_1_claim_btn.StateMachine.SendEvent("up");
        }

        private void Free_gift_holder_1_claim_btn_Dis()
        {
            _free_gift_holder_1_claim_btn.StateMachine.SendEvent("dis");
        }

        private void Free_gift_holder_0_icon_Icon()
        {
            _free_gift_holder_0_icon.StateMachine.SendEvent("icon");
        }

        private void Free_gift_holder_0_icon_Request()
        {
            _free_gift_holder_0_icon.StateMachine.SendEvent("request");
        }

        private void Free_gift_holder_0_send_back_checkbox_Up()
        {
            _free_gift_holder_0_send_back_checkbox.StateMachine.SendEvent("up");
        }

        private void Free_gift_holder_0_send_back_checkbox_Dis()
        {
            _free_gift_holder_0_send_back_checkbox.StateMachine.SendEvent("dis");
        }

        private void Free_gift_holder_0_claim_btn_Up()
        {
            _free_gift_holder_0_claim_btn.StateMachine.SendEvent("up");
        }

        private void Free_gift_holder_0_claim_btn_Dis()
        {
            _free_gift_holder_0_claim_btn.StateMachine.SendEvent("dis");
        }

        /// <summary>
        /// These three go through SendEventAsync and return its task, so callers can await the
        /// state change on the credits claim button's state node. Only holder 0 has these async
        /// variants.
        /// </summary>
        private Task Free_gift_holder_0_claim_btn_btn_states_MultSwitchStart_Async()
        {
            return SendEventAsync(_free_gift_holder_0_claim_btn_btn_states, "mult_switch_start");
        }

        private Task Free_gift_holder_0_claim_btn_btn_states_TextAnimWhite_Async()
        {
            return SendEventAsync(_free_gift_holder_0_claim_btn_btn_states, "text_anim_white");
        }

        private Task Free_gift_holder_0_claim_btn_btn_states_TextAnimYellow_Async()
        {
            return SendEventAsync(_free_gift_holder_0_claim_btn_btn_states, "text_anim_yellow");
        }

        /// <summary>
        /// The title state events (default, boost, empty) are sent by UpdateHeader and
        /// WithNonSocialFeaturesView.
        /// </summary>
        private void Title_states_Default()
        {
            _title_states.StateMachine.SendEvent("default");
        }

        private void Title_states_Boost()
        {
            _title_states.StateMachine.SendEvent("boost");
        }

        private void Title_states_Empty()
        {
            _title_states.StateMachine.SendEvent("empty");
        }

        /// <summary>
        /// Claim-all up and dis are driven only by ClaimAllEnabled.
        /// </summary>
        private void Claim_all_Up()
        {
            _claim_all.StateMachine.SendEvent("up");
        }

        private void Claim_all_Dis()
        {
            _claim_all.StateMachine.SendEvent("dis");
        }

        /// <summary>
        /// Holder-level nodes are found from the root, and their children are searched inside each
        /// holder's subtree. Because of that, the same ids (item_ph_0, icon, claim_btn and so on)
        /// in every holder resolve to different nodes. The order matters: each parent field has to
        /// be assigned before it is searched, for example the claim buttons before their btn_states
        /// and spinner_ph.
        /// </summary>
        protected override void InitializeComponents()
        {
            _slot_bg = _rootNode.FindById<ControlNode>("slot_bg");
            _free_gift_holder_2 = _rootNode.FindById<ControlNode>("free_gift_holder_2");
            _free_gift_holder_1 = _rootNode.FindById<ControlNode>("free_gift_holder_1");
            _free_gift_holder_0 = _rootNode.FindById<ControlNode>("free_gift_holder_0");
            _title_states = _rootNode.FindById<ControlNode>("title_states");
            _claim_all = _rootNode.FindById<ButtonNode>("claim_all");
            _speed_up_anim = _rootNode.FindById<ControlNode>("speed_up_anim");
            _free_gift_holder_0_message_txt = _rootNode.FindById<TtfTextNode>("free_gift_holder_0_message_txt");
            _free_gift_holder_1_message_txt = _rootNode.FindById<TtfTextNode>("free_gift_holder_1_message_txt");
            _free_gift_holder_2_message_txt = _rootNode.FindById<TtfTextNode>("free_gift_holder_2_message_txt");
            _title_txt = _title_states.FindById<BitmapTextNode>("title_txt");
            _reg_hours_txt = _title_states.FindById<BitmapTextNode>("reg_hours_txt");
            _boost_hours_txt = _title_states.FindById<BitmapTextNode>("boost_hours_txt");
            _spinner_ph = _claim_all.FindById<ContainerNode>("spinner_ph");
            _mc_sfxButtonSound = _claim_all.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_2_item_ph_4 = _free_gift_holder_2.FindById<ControlNode>("item_ph_4");
            _free_gift_holder_1_item_ph_4 = _free_gift_holder_1.FindById<ControlNode>("item_ph_4");
            _free_gift_holder_0_item_ph_4 = _free_gift_holder_0.FindById<ControlNode>("item_ph_4");
            _free_gift_holder_2_item_ph_3 = _free_gift_holder_2.FindById<ControlNode>("item_ph_3");
            _free_gift_holder_1_item_ph_3 = _free_gift_holder_1.FindById<ControlNode>("item_ph_3");
            _free_gift_holder_0_item_ph_3 = _free_gift_holder_0.FindById<ControlNode>("item_ph_3");
            _free_gift_holder_2_item_ph_2 = _free_gift_holder_2.FindById<ControlNode>("item_ph_2");
            _free_gift_holder_1_item_ph_2 = _free_gift_holder_1.FindById<ControlNode>("item_ph_2");
            _free_gift_holder_0_item_ph_2 = _free_gift_holder_0.FindById<ControlNode>("item_ph_2");
            _free_gift_holder_2_item_ph_1 = _free_gift_holder_2.FindById<ControlNode>("item_ph_1");
            _free_gift_holder_1_item_ph_1 = _free_gift_holder_1.FindById<ControlNode>("item_ph_1");
            _free_gift_holder_0_item_ph_1 = _free_gift_holder_0.FindById<ControlNode>("item_ph_1");
            _free_gift_holder_2_item_ph_0 = _free_gift_holder_2.FindById<ControlNode>("item_ph_0");
            _free_gift_holder_1_item_ph_0 = _free_gift_holder_1.FindById<ControlNode>("item_ph_0");
            _free_gift_holder_0_item_ph_0 = _free_gift_holder_0.FindById<ControlNode>("item_ph_0");
            _free_gift_holder_2_icon = _free_gift_holder_2.FindById<ControlNode>("icon");
            _free_gift_holder_1_icon = _free_gift_holder_1.FindById<ControlNode>("icon");
            _free_gift_holder_0_icon = _free_gift_holder_0.FindById<ControlNode>("icon");
            _free_gift_holder_2_send_back_checkbox = _free_gift_holder_2.FindById<CheckBoxNode>("send_back_checkbox");
            _free_gift_holder_1_send_back_checkbox = _free_gift_holder_1.FindById<CheckBoxNode>("send_back_checkbox");
            _free_gift_holder_0_send_back_checkbox = _free_gift_holder_0.FindById<CheckBoxNode>("send_back_checkbox");
            _free_gift_holder_2_claim_btn = _free_gift_holder_2.FindById<ButtonNode>("claim_btn");
            _free_gift_holder_1_claim_btn = _free_gift_holder_1.FindById<ButtonNode>("claim_btn");
            _free_gift_holder_0_claim_btn = _free_gift_holder_0.FindById<ButtonNode>("claim_btn");
            _free_gift_holder_2_info_btn = _free_gift_holder_2.FindById<ButtonNode>("info_btn");
            _free_gift_holder_1_info_btn = _free_gift_holder_1.FindById<ButtonNode>("info_btn");
            _free_gift_holder_0_info_btn = _free_gift_holder_0.FindById<ButtonNode>("info_btn");
            // FindAllById gathers every node with that id under the claim-all button into a
            // collection, where FindById returns a single node.
            _claim_all_btn_txt = _claim_all.FindAllById<BitmapTextNode>("btn_txt");
            _claim_all_mcSparcleEffect = _claim_all.FindAllById<SpriteNode>("mcSparcleEffect");
            _free_gift_holder_2_icon_request_btn = _free_gift_holder_2_icon.FindById<ButtonNode>("request_btn");
            _free_gift_holder_1_icon_request_btn = _free_gift_holder_1_icon.FindById<ButtonNode>("request_btn");
            _free_gift_holder_0_icon_request_btn = _free_gift_holder_0_icon.FindById<ButtonNode>("request_btn");
            _free_gift_holder_2_send_back_checkbox_btn_txt = _free_gift_holder_2_send_back_checkbox.FindAllById<BitmapTextNode>("btn_txt");
            _free_gift_holder_1_send_back_checkbox_btn_txt = _free_gift_holder_1_send_back_checkbox.FindAllById<BitmapTextNode>("btn_txt");
            _free_gift_holder_0_send_back_checkbox_btn_txt = _free_gift_holder_0_send_back_checkbox.FindAllById<BitmapTextNode>("btn_txt");
            _free_gift_holder_2_claim_btn_btn_states = _free_gift_holder_2_claim_btn.FindById<ControlNode>("btn_states");
            _free_gift_holder_1_claim_btn_btn_states = _free_gift_holder_1_claim_btn.FindById<ControlNode>("btn_states");
            _free_gift_holder_0_claim_btn_btn_states = _free_gift_holder_0_claim_btn.FindById<ControlNode>("btn_states");
            _free_gift_holder_2_claim_btn_spinner_ph = _free_gift_holder_2_claim_btn.FindById<ContainerNode>("spinner_ph");
            _free_gift_holder_1_claim_btn_spinner_ph = _free_gift_holder_1_claim_btn.FindById<ContainerNode>("spinner_ph");
            _free_gift_holder_0_claim_btn_spinner_ph = _free_gift_holder_0_claim_btn.FindById<ContainerNode>("spinner_ph");
            _free_gift_holder_2_claim_btn_mc_sfxButtonSound = _free_gift_holder_2_claim_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_2_info_btn_mc_sfxButtonSound = _free_gift_holder_2_info_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_1_claim_btn_mc_sfxButtonSound = _free_gift_holder_1_claim_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_1_info_btn_mc_sfxButtonSound = _free_gift_holder_1_info_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_0_claim_btn_mc_sfxButtonSound = _free_gift_holder_0_claim_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_0_info_btn_mc_sfxButtonSound = _free_gift_holder_0_info_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_2_icon_request_btn_mc_sfxButtonSound = _free_gift_holder_2_icon_request_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_1_icon_request_btn_mc_sfxButtonSound = _free_gift_holder_1_icon_request_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_0_icon_request_btn_mc_sfxButtonSound = _free_gift_holder_0_icon_request_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _free_gift_holder_2_claim_btn_btn_states_btn_txt_white = _free_gift_holder_2_claim_btn_btn_states.FindById<BitmapTextNode>("btn_txt_white");
            _free_gift_holder_1_claim_btn_btn_states_btn_txt_white = _free_gift_holder_1_claim_btn_btn_states.FindById<BitmapTextNode>("btn_txt_white");
            _free_gift_holder_0_claim_btn_btn_states_btn_txt_white = _free_gift_holder_0_claim_btn_btn_states.FindById<BitmapTextNode>("btn_txt_white");
            _free_gift_holder_2_claim_btn_btn_states_btn_txt_yellow = _free_gift_holder_2_claim_btn_btn_states.FindById<BitmapTextNode>("btn_txt_yellow");
            _free_gift_holder_1_claim_btn_btn_states_btn_txt_yellow = _free_gift_holder_1_claim_btn_btn_states.FindById<BitmapTextNode>("btn_txt_yellow");
            _free_gift_holder_0_claim_btn_btn_states_btn_txt_yellow = _free_gift_holder_0_claim_btn_btn_states.FindById<BitmapTextNode>("btn_txt_yellow");
            _free_gift_holder_2_claim_btn_btn_states_trs_icon_ph = _free_gift_holder_2_claim_btn_btn_states.FindById<ContainerNode>("trs_icon_ph");
            _free_gift_holder_1_claim_btn_btn_states_trs_icon_ph = _free_gift_holder_1_claim_btn_btn_states.FindById<ContainerNode>("trs_icon_ph");
            _free_gift_holder_0_claim_btn_btn_states_trs_icon_ph = _free_gift_holder_0_claim_btn_btn_states.FindById<ContainerNode>("trs_icon_ph");
            // Base initialization runs after every field of this class has been assigned.
            base.InitializeComponents();
        }
    }
}
