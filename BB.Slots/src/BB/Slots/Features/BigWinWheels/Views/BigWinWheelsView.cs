/*
 * Runs the scene for a wheel-based big-win feature. It binds named nodes from a loaded scene
 * object and exposes the containers and buttons that other code fills or listens to. It turns
 * high-level requests into string events sent to node state machines: showing or restoring the
 * wheels, filling the respin prize boxes, opening and closing the finish popup, and counting up a
 * win. The constructor finds the wheels by index, lays out the side panels for the current screen
 * aspect, and lays them out again on each display-mode change until disposal. Win amounts are
 * counted up by Animator instances driven by a frame pulse, and the one used by the finish popup
 * is kept in a field so it can be replaced or disposed. The long run of private two-method pairs
 * at the end each send one fixed event id, either without waiting or as a task.
 */
namespace BB.Slots.Features.BigWinWheels.Views
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Assets.Download;
    using BB.Features.Feed.Model;
    using BB.Features.Inventory.CollectionItems.Views;
    using BB.Features.LootInformation;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Slots.Common.Views;
    using Core.Utils;
    using JetBrains.Annotations;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Events;
    using Monosyne.Events.Filters;
    using Monosyne.Fsm;
    using Monosyne.Platform;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    /// <summary>
    /// Scene view built on SlotViewBase that implements the wheel feature's view interface and the
    /// loot-info view interface. The attribute ties it to a scene object resource. Every node field
    /// is filled by id, so the ids used below must match the node ids in that resource exactly.
    /// </summary>
    [SceneResource("external/features/slots/win_wheels", "scene.object")]
    [UsedImplicitly]
    public class BigWinWheelsView
        : SlotViewBase, IBigWinWheelsView, ILootInfoView
    {
        /// <summary>
        /// Holds one prize_content node per wheel, in wheel index order, taken from the respin
        /// popup's prize_box_N children. The SetRespinDialog* methods index it with a wheel index,
        /// so it has the same length as WheelContainers.
        /// </summary>
        [NotNull] private readonly ControlNode[] _respinPrizeContents;
        /// <summary>
        /// Accepts only string-parameter events whose text is exactly animation_finished. It is
        /// attached to the animation container so that RestoreWheelsAsync can wait for the restore
        /// animation to report its end.
        /// </summary>
        [NotNull] private readonly NodeEventCallbackFilter _restoreAnimFinishedFilter;
        /// <summary>
        /// Handed to each RemoteResourceNode created for a respin item prize, so that node loads
        /// the item's scene object through it.
        /// </summary>
        [NotNull] private readonly IRemoteResourceLoader _remoteResourceLoader;

        /// <summary>
        /// Width-to-height threshold that separates the narrow side-panel layout from the wide one.
        /// Ratios below it select narrow; see OnDisplayModeChange.
        /// </summary>
        private const float NarrowToWideRatio = 1.68f;
        /// <summary>
        /// Count-up length for AnimateTotalWinAsync, passed to LinearDiscreteInterpolation as its
        /// duration.
        /// </summary>
        private const float TotalWinIncrementDuration = 1000;
        /// <summary>
        /// Count-up length for the finish popup balance in ShowFinishDialogAsync, one and a half
        /// times the total-win length.
        /// </summary>
        private const float FinishBalanceIncrementDuration = 1500;
        /// <summary>
        /// Count-up length for ShowMessageAsync, three times the total-win length, so the message
        /// count runs slowest of the three.
        /// </summary>
        private const float MessageWinIncrementDuration = 3000;

        /// <summary>
        /// Animator that counts the finish popup balance. It outlives ShowFinishDialogAsync, so it
        /// is disposed before a new one replaces it and again in OnDispose. It stays null until the
        /// first finish dialog.
        /// </summary>
        private Animator _sharedAnimator;

        /// <summary>
        /// Nodes resolved by id in InitializeComponents. Each field name follows the node's path in
        /// the scene, with a nested node's id appended to its parent's name. For example,
        /// _prize_box_3_prize_content_prize_value is prize_value inside prize_content inside
        /// prize_box_3.
        /// </summary>
        private ControlNode _dark_background;
        private ControlNode _animation_container;
        private ControlNode _particles_holder;
        private NinePatchNode _background;
        private ContainerNode _coins_mc;
        private ControlNode _side_panel_right;
        private ControlNode _side_panel_left;
        private ControlNode _finish_popup_container;
        private ControlNode _title_container;
        private ControlNode _spin_button_container;
        /// <summary>
        /// _wheels_cont is a ScreenAlignmentNode with a child of the same id, which is held as
        /// _wheels_cont_wheels_cont. The wheel nodes and their particle start points are looked up
        /// under that inner child.
        /// </summary>
        private ScreenAlignmentNode _wheels_cont;
        private ControlNode _collections_panel;
        private ControlNode _spin_purchase_cont;
        private ControlNode _respin_popup;
        private BitmapTextNode _right_panel_balance_txt;
        private ContainerNode _right_panel_particles_end_point;
        private ControlNode _right_star_particles;
        private ContainerNode _collected_items_container;
        private ControlNode _coins_multiplier_container;
        private ContainerNode _left_panel_particles_end_point;
        private ControlNode _left_star_particles;
        private ControlNode _content_container;
        private ControlNode _spin_btn_highlight;
        private ContainerNode _wheels_cont_wheels_cont;
        private ControlNode _rt_states;
        private ContainerNode _loot_tooltip_placeholder;
        private ButtonNode _info_button;
        private ContainerNode _spin_purchase_container;
        private ContainerNode _prize_box_3;
        private ContainerNode _prize_box_2;
        private ContainerNode _prize_box_1;
        private ContainerNode _prize_box_0;
        private ButtonNode _popup_respin_btn;
        private ButtonNode _popup_collect_btn;
        private BitmapTextNode _coins_multiplier;
        private ControlNode _caption;
        private ContainerNode _popup_collected_items_container;
        private MultilineBitmapTextNode _balance_txt;
        private ContainerNode _finish_popup_buttons_container;
        private ContainerNode _postcard_placeholder;
        private ContainerNode _field_placeholder;
        private ContainerNode _award_size_placeholder;
        private ControlNode _center_btn_content;
        private ContainerNode _wheel_3;
        private ContainerNode _wheel_2;
        private ContainerNode _wheel_1;
        private ContainerNode _wheel_0;
        private ContainerNode _wheel_3_particles_start_point;
        private ContainerNode _wheel_0_particles_start_point;
        private ContainerNode _wheel_1_particles_start_point;
        private ContainerNode _wheel_2_particles_start_point;
        /// <summary>
        /// Render-target node under rt_states that holds the twelve item slots, item_0 to item_11.
        /// </summary>
        private RenderTargetNode _avataras;
        private ButtonNode _no_thanks_btn;
        private SoundNode _spin_btn_highlight_mc_sfxButtonSound;
        private SoundNode _popup_respin_btn_mc_sfxButtonSound;
        private SoundNode _popup_collect_btn_mc_sfxButtonSound;
        private ControlNode _prize_box_3_prize_content;
        private ControlNode _prize_box_2_prize_content;
        private ControlNode _prize_box_1_prize_content;
        private ControlNode _prize_box_0_prize_content;
        private ButtonNode _collect_and_share_btn;
        private ButtonNode _collect_only_btn;
        private ButtonNode _collect_btn;
        private BitmapTextNode _center_btn_content_balance_txt;
        private ButtonNode _spin_btn;
        /// <summary>
        /// The twelve item slots under _avataras. Each slot has placeholder_states (regular or
        /// dimmed), green_border (shown or hidden) and an item_container, bound further below.
        /// </summary>
        private ContainerNode _item_0;
        private ContainerNode _item_1;
        private ContainerNode _item_2;
        private ContainerNode _item_3;
        private ContainerNode _item_4;
        private ContainerNode _item_5;
        private ContainerNode _item_6;
        private ContainerNode _item_7;
        private ContainerNode _item_8;
        private ContainerNode _item_9;
        private ContainerNode _item_10;
        private ContainerNode _item_11;
        private SoundNode _mc_sfxButtonSound;
        private MultilineBitmapTextNode _prize_box_3_prize_content_prize_value;
        private MultilineBitmapTextNode _prize_box_2_prize_content_prize_value;
        private MultilineBitmapTextNode _prize_box_1_prize_content_prize_value;
        private MultilineBitmapTextNode _prize_box_0_prize_content_prize_value;
        private ContainerNode _prize_box_3_prize_content_item_container;
        private ContainerNode _prize_box_2_prize_content_item_container;
        private ContainerNode _prize_box_1_prize_content_item_container;
        private ContainerNode _prize_box_0_prize_content_item_container;
        private ControlNode _prize_box_3_prize_content_new_label;
        private ControlNode _prize_box_2_prize_content_new_label;
        private ControlNode _prize_box_1_prize_content_new_label;
        private ControlNode _prize_box_0_prize_content_new_label;
        private SoundNode _collect_and_share_btn_mc_sfxButtonSound;
        private SoundNode _collect_only_btn_mc_sfxButtonSound;
        private SoundNode _collect_btn_mc_sfxButtonSound;
        private ControlNode _item_0_placeholder_states;
        private ControlNode _item_1_placeholder_states;
        private ControlNode _item_2_placeholder_states;
        private ControlNode _item_3_placeholder_states;
        private ControlNode _item_4_placeholder_states;
        private ControlNode _item_5_placeholder_states;
        private ControlNode _item_6_placeholder_states;
        private ControlNode _item_7_placeholder_states;
        private ControlNode _item_8_placeholder_states;
        private ControlNode _item_9_placeholder_states;
        private ControlNode _item_10_placeholder_states;
        private ControlNode _item_11_placeholder_states;
        private ControlNode _item_0_green_border;
        private ControlNode _item_1_green_border;
        private ControlNode _item_2_green_border;
        private ControlNode _item_3_green_border;
        private ControlNode _item_4_green_border;
        private ControlNode _item_5_green_border;
        private ControlNode _item_6_green_border;
        private ControlNode _item_7_green_border;
        private ControlNode _item_8_green_border;
        private ControlNode _item_9_green_border;
        private ControlNode _item_10_green_border;
        private ControlNode _item_11_green_border;
        private ContainerNode _item_0_placeholder_states_item_container;
        private ContainerNode _item_1_placeholder_states_item_container;
        private ContainerNode _item_2_placeholder_states_item_container;
        private ContainerNode _item_3_placeholder_states_item_container;
        private ContainerNode _item_4_placeholder_states_item_container;
        private ContainerNode _item_5_placeholder_states_item_container;
        private ContainerNode _item_6_placeholder_states_item_container;
        private ContainerNode _item_7_placeholder_states_item_container;
        private ContainerNode _item_8_placeholder_states_item_container;
        private ContainerNode _item_9_placeholder_states_item_container;
        private ContainerNode _item_10_placeholder_states_item_container;
        private ContainerNode _item_11_placeholder_states_item_container;

        /// <summary>
        /// The base constructor receives the root and content manager. The body then reads
        /// _respin_popup and _animation_container, which only InitializeComponents assigns, so
        /// those fields must already be set when the body starts.
        /// </summary>
        public BigWinWheelsView(
            [NotNull] ContainerNode root, 
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] IRemoteResourceLoader remoteResourceLoader) : base(root, contentManager)
        {
            _remoteResourceLoader = remoteResourceLoader;
            // The wheels start out hidden. In this class only ShowWheelsAsync and
            // RestoreWheelsAsync clear this flag.
            AreWheelsHidden = true;
            
            // The three lists are filled in step, so index i in each refers to wheel i.
            var wheels = new List<ContainerNode>();
            var particles = new List<ContainerNode>();
            var rewards = new List<ControlNode>();
            // Open-ended loop that probes wheel_0, wheel_1 and so on under the whole root,
            // stopping at the first index with no node. With wheel_0 to wheel_3 present, i runs
            // from 0 to 3, the probe for wheel_4 returns null, and each array ends up with four
            // entries. A gap such as a missing wheel_2 also ends the loop, so every later wheel is
            // left out.
            for (int i = 0; ; ++i)
            {
                var wheel = NodeUtils.FindById<ContainerNode>(root, "wheel_{0}", i);
                if (wheel == null)
                {
                    break;
                }
                wheels.Add(wheel);
                // The particle point and prize box are looked up only for wheels that exist. For
                // wheel i they are wheel_i_particles_start_point under the root and prize_content
                // inside prize_box_i of the respin popup.
                particles.Add(NodeUtils.FindById<ContainerNode>(root, "wheel_{0}_particles_start_point", i));
                rewards.Add(NodeUtils.FindById<ContainerNode>(_respin_popup, "prize_box_{0}", i).FindById<ControlNode>("prize_content"));
            }
            // These arrays are fixed after construction, and their lengths equal the number of
            // wheels found.
            this.WheelContainers = wheels.ToArray();
            this.WheelParticlePoints = particles.ToArray();
            _respinPrizeContents = rewards.ToArray();

            // Filter predicate. Any other event type or parameter text is rejected, and the
            // comparison is ordinal, so case must match.
            _restoreAnimFinishedFilter = new NodeEventCallbackFilter(e =>
            {
                if (e is ParamEvent<string> pe)
                {
                    return pe.Param.Equals("animation_finished", StringComparison.Ordinal);
                }

                return false;
            });
            // Registering the filter on the animation container lets RestoreWheelsAsync observe
            // animation_finished there. Handlers are attached to the filter's EventPosted once per
            // restore call.
            _animation_container.EventFilters.Add(_restoreAnimFinishedFilter);

            // Apply the layout for the current display now, then again on each change. OnDispose
            // removes this handler.
            OnDisplayModeChange(root.Game.Platform.GameView.CurrentDisplayMode);
            root.Game.Platform.GameView.DisplayModeChange += OnDisplayModeChange;

            // Forwards info-button clicks to LootInfoClicked. The event starts with an empty
            // delegate, so raising it with no subscriber does nothing.
            _info_button.Clicked += () => LootInfoClicked?.Invoke();
        }

        /// <summary>
        /// Records whether the wheels were last asked to hide. It is set when a show, hide or
        /// restore begins, not when that animation ends.
        /// </summary>
        public bool AreWheelsHidden { get; private set; }

        /// <summary>
        /// Accessors that hand the bound scene nodes to callers, which add content, update balances
        /// or subscribe to clicks. Each one returns the field set in InitializeComponents.
        /// </summary>
        public ButtonNode SpinButton => this._spin_btn;
        public BitmapTextNode BalanceText => this._right_panel_balance_txt;
        public ContainerNode ParticlesContainer => this._particles_holder;
        public ContainerNode CityPostcardContainer => this._postcard_placeholder;
        public ContainerNode RewardSizeContainer => this._award_size_placeholder;
        public ContainerNode CollectionInfoContainer => this._field_placeholder;
        public ContainerNode CollectedItemsContainer => this._collected_items_container;
        public ContainerNode FinishItemsContainer => this._popup_collected_items_container;
        public ContainerNode RightParticlesEndPoint => this._right_panel_particles_end_point;
        public ContainerNode LeftParticlesEndPoint => this._left_panel_particles_end_point;

        /// <summary>
        /// Wheel nodes and their particle start points. They are index-aligned with each other and
        /// with the respin prize boxes.
        /// </summary>
        public ContainerNode[] WheelContainers { get; }
        public ContainerNode[] WheelParticlePoints { get; }
        public ContainerNode CollectionPanel => this._collections_panel;
        /// <summary>
        /// RespinButton and CollectButton belong to the respin popup. The finish popup's three
        /// collect buttons are exposed under names that differ from their node ids: collect_btn as
        /// CollectNoShareButton, collect_only_btn as CollectOnlyButton and collect_and_share_btn as
        /// CollectShareButton.
        /// </summary>
        public ButtonNode RespinButton => this._popup_respin_btn;
        public ButtonNode CollectButton => this._popup_collect_btn;
        public ButtonNode CollectNoShareButton => this._collect_btn;
        public ButtonNode CollectOnlyButton => this._collect_only_btn;
        public ButtonNode CollectShareButton => this._collect_and_share_btn;
        /// <summary>
        /// CancelPurchaseButton is the no_thanks_btn node, found inside the inner spin purchase
        /// container.
        /// </summary>
        public ButtonNode CancelPurchaseButton => this._no_thanks_btn;

        public ContainerNode LootTooltipPlaceholder => this._loot_tooltip_placeholder;
        /// <summary>
        /// Write-only. False hides the info button and true shows it; there is no getter to read
        /// the current state back.
        /// </summary>
        public bool LootInfoVisible
        {
            set => _info_button.Hidden = !value;
        }

        /// <summary>
        /// Returns the info button itself, typed as a ContainerNode for the loot-info interface.
        /// </summary>
        public ContainerNode LootInfoNode => this._info_button;
        public event Action LootInfoClicked = delegate { };

        /// <summary>
        /// Chooses a side-panel layout from the aspect ratio. The cast to float keeps the fraction:
        /// 1920x1080 gives about 1.78, which is at or above 1.68, so both panels go wide; 1024x768
        /// gives about 1.33, so both go narrow. Integer division would give 1 for both. A zero
        /// height gives infinity or NaN, and neither is below the threshold, so the wide layout is
        /// used.
        /// </summary>
        private void OnDisplayModeChange(DisplayMode displayMode)
        {
            if ((float) displayMode.Width / displayMode.Height < NarrowToWideRatio)
            {
                // Both panels switch together, left before right, and the transitions are not
                // awaited.
                Side_panel_left_Narrow();
                Side_panel_right_Narrow();
            }
            else
            {
                Side_panel_left_Wide();
                Side_panel_right_Wide();
            }
        }

        /// <summary>
        /// Sends empty to the spin button container without waiting, unlike the show and hide
        /// below, which return tasks.
        /// </summary>
        public void CollapseSpinContainer() => Spin_button_container_Empty();
        /// <summary>
        /// Returns the SendEventAsync task for either show or hide on the spin button container, so
        /// the caller can await the transition.
        /// </summary>
        public Task ToggleSpinContainerAsync(bool isVisible) => isVisible ? Spin_button_container_Show_Async() : Spin_button_container_Hide_Async();

        /// <summary>
        /// Same pattern for the respin popup: isVisible picks show or hide, and the SendEventAsync
        /// task is returned.
        /// </summary>
        public Task ToggleRespinDialogAsync(bool isVisible) => isVisible ? Respin_popup_Show_Async() : Respin_popup_Hide_Async();

        /// <summary>
        /// Opens the finish popup, then counts its balance up from 0 to totalWin. The share or
        /// no-share content variant and the wheel_won caption are set before the popup's show
        /// transition is awaited, so they are in place when it appears. The count is started but
        /// not awaited: the returned task completes once the popup is shown, and the balance keeps
        /// changing after that.
        /// </summary>
        public async Task ShowFinishDialogAsync(bool share, long totalWin)
        {
            if (share)
            {
                Content_container_StaticShare();
            }
            else
            {
                Content_container_StaticNoShare();
            }
            Caption_WheelWon();
            await Finish_popup_container_Show_Async();

            // An animator from an earlier call is disposed before it is replaced, so only one
            // count writes to _balance_txt. The new one is driven by the finish popup's own frame
            // pulse.
            _sharedAnimator.DisposeIfNotNull();
            _sharedAnimator = new Animator(_finish_popup_container.FramePulse);
            // Each interpolated value between 0 and totalWin is formatted with
            // ToCommaSeparatedString and written into the popup's balance text.
            _sharedAnimator.LinearDiscreteInterpolation(FinishBalanceIncrementDuration, 0, totalWin,
                f => { _balance_txt.ChangeText(f.ToCommaSeparatedString()); }
            );
            _sharedAnimator.Start();
        }

        /// <summary>
        /// Switches the finish popup from its static variant to the collection-complete variant.
        /// wasShare must match the variant now on screen, because it chooses which hide event is
        /// sent; isShare chooses the new variant. The hide is awaited before the show begins, so
        /// the two transitions on the same content container do not overlap. For example, wasShare
        /// false with isShare true sends hide_static_no_share, waits, then sends
        /// show_collection_complete_share.
        /// </summary>
        public async Task ShowCollectionCompleteAsync(bool wasShare, bool isShare)
        {
            if (wasShare)
            {
                await Content_container_HideStaticShare_Async();
            }
            else
            {
                await Content_container_HideStaticNoShare_Async();
            }

            if (isShare)
            {
                await Content_container_ShowCollectionCompleteShare_Async();
            }
            else
            {
                await Content_container_ShowCollectionCompleteNoShare_Async();
            }
        }

        /// <summary>
        /// Closes the finish popup. The two flags must describe the variant on screen (collection
        /// complete or static, share or no share); they select one of four hide events, which is
        /// sent without waiting. The returned task is the popup container's own hide transition, so
        /// the content and container animations run at the same time.
        /// </summary>
        public Task HideFinishDialogAsync(bool isCollectionComplete, bool isShare)
        {
            if (isCollectionComplete)
            {
                if (isShare)
                {
                    Content_container_HideCollectionCompleteShare();
                }
                else
                {
                    Content_container_HideCollectionCompleteNoShare();
                }
            }
            else
            {
                if (isShare)
                {
                    Content_container_HideStaticShare();
                }
                else
                {
                    Content_container_HideStaticNoShare();
                }
            }
            return Finish_popup_container_Hide_Async();
        }

        /// <summary>
        /// Sends show or hide to the collections panel without waiting for the transition.
        /// </summary>
        public void ToggleCollectionsPanel(bool isVisible)
        {
            if (isVisible)
            {
                Collections_panel_Show();
            }
            else
            {
                Collections_panel_Hide();
            }
        }

        /// <summary>
        /// Sends show or hide to the dark background. HideWheelsAsync leaves the background
        /// unchanged, so fading it out after hiding the wheels is up to the caller through this
        /// method.
        /// </summary>
        public void ToggleBackgroundFade(bool isVisible)
        {
            if (isVisible)
            {
                Dark_background_Show();
            }
            else
            {
                Dark_background_Hide();
            }
        }

        /// <summary>
        /// Sends the dark event, a background state separate from show and hide.
        /// </summary>
        public void BlackoutBackground() => Dark_background_Dark();

        /// <summary>
        /// Formats with the invariant culture, so the multiplier text does not depend on the
        /// device's culture settings.
        /// </summary>
        public void SetMultiplierValue(int multilpier) =>
            _coins_multiplier.ChangeText(multilpier.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Sends show or hide to the coins multiplier container without waiting.
        /// </summary>
        public void ToggleCoinsMultiplierContainer(bool isVisible)
        {
            if (isVisible)
            {
                Coins_multiplier_container_Show();
            }
            else
            {
                Coins_multiplier_container_Hide();
            }
        }

        /// <summary>
        /// Showing sends show to the purchase container, while hiding sends default rather than a
        /// hide event.
        /// </summary>
        public void TogglePurchaseContainer(bool show)
        {
            if (show)
            {
                Spin_purchase_cont_Show();
            }
            else
            {
                Spin_purchase_cont_Default();
            }
        }

        /// <summary>
        /// Purchase buttons are added to and removed from the inner spin_purchase_container, not
        /// the outer spin_purchase_cont whose state TogglePurchaseContainer switches.
        /// </summary>
        public void AddPurchaseButton(IBigWinWheelsPurchaseButtonView button) => _spin_purchase_container.AddChild(button);

        public void RemovePurchaseButton(IBigWinWheelsPurchaseButtonView button) => _spin_purchase_container.RemoveChild(button);

        /// <summary>
        /// Shows a win message while counting the won coins up from 0 over
        /// MessageWinIncrementDuration. The title is switched first, using the enum's integer value
        /// in the state id, so a value of 2 gives win_2. The helpers further down send win_1, win_2
        /// and win_3 to this same container.
        /// </summary>
        public async Task ShowMessageAsync(BigWinType winType, long coinsWon)
        {
            Monosyne.Scene.V3.AbstractTextRendererNode balance;
            StateUtils.ToState(_title_container, "win_{0}", (int) winType);
            using (var animator = new Animator(this.Content.GetFramePulse()))
            {
                // Looked up by id inside the spin button container on each call, rather than kept
                // in a field.
                balance = _spin_button_container.FindById<AbstractTextRendererNode>("balance_txt");
                // On each tick both the spin container's balance and the right panel balance
                // receive the same formatted string, so they reach coinsWon together.
                animator.LinearDiscreteInterpolation(MessageWinIncrementDuration, 0, coinsWon, (f) =>
                    {
                        var coinsWonStr = f.ToCommaSeparatedString();
                        balance.ChangeText(coinsWonStr);
                        _right_panel_balance_txt.ChangeText(coinsWonStr);
                    }
                );
                // The count and the show_message transition run in parallel, and the method
                // returns only when both are done. The using block then disposes this local
                // animator, which is separate from the shared one used by the finish dialog.
                await Task.WhenAll(animator.AnimateAsync(), Animation_container_ShowMessage_Async());
            }
        }

        /// <summary>
        /// Counts the right panel balance from 'from' to 'to' over TotalWinIncrementDuration and
        /// completes when the count ends. For example, from 5000 to 8000 writes rising values from
        /// 5000 up to 8000. A local animator is created and disposed, and _sharedAnimator is not
        /// touched.
        /// </summary>
        public async Task AnimateTotalWinAsync(long from, long to)
        {
            using (var animator = new Animator(this.Content.GetFramePulse()))
            {
                animator.LinearDiscreteInterpolation(TotalWinIncrementDuration, from, to, (f) =>
                    _right_panel_balance_txt.ChangeText(f.ToCommaSeparatedString())
                );
                await animator.AnimateAsync();
            }
        }

        /// <summary>
        /// Each of these sends show to its star particle node without waiting; this class sends no
        /// matching hide.
        /// </summary>
        public void AnimateLeftParticles() => Left_star_particles_Show();

        public void AnimateRightParticles() => Right_star_particles_Show();

        /// <summary>
        /// wheelIndex indexes _respinPrizeContents, so it must run from 0 to the number of wheels
        /// found minus one; any other value throws IndexOutOfRangeException.
        /// </summary>
        public void SetRespinDialogQuestionMark(int wheelIndex)
            => StateUtils.ToState(_respinPrizeContents[wheelIndex], "show_question_mark");

        /// <summary>
        /// Puts a prize box in coin mode and writes the amount into it. First() throws
        /// InvalidOperationException if the box has no prize_value node of that type.
        /// </summary>
        public void SetRespinDialogCoinsPrize(int wheelIndex, long amount)
        {
            var view = _respinPrizeContents[wheelIndex];
            StateUtils.ToState(view, "show_coins");

            var prizeValueTxt = view.FindByTypeAndId<MultilineBitmapTextNode>("prize_value").First();
            prizeValueTxt.ChangeText(amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Puts a prize box in item mode and adds a remotely loaded item view to its
        /// item_container. It then shows or resets the new label: isNew true sends show_label and
        /// false sends default.
        /// </summary>
        public void SetRespinDialogItemPrize(int wheelIndex, int itemId, bool isNew)
        {
            var view = _respinPrizeContents[wheelIndex];
            StateUtils.ToState(view, "show_item");

            var itemContainer = view.FindById<ContainerNode>("item_container");
            var newLabel = view.FindById<ControlNode>("new_label");

            // The container's bounding size is read before the child is added, so the item view is
            // sized to the slot. A zero size leaves the view's bounds unset; see
            // CreateRemoteRewardView.
            var itemView = CreateRemoteRewardView(itemId, itemContainer.BoundingRect.Size());
            itemContainer.AddChild(itemView);

            StateUtils.ToState(newLabel, isNew ? "show_label" : "default");
        }

        /// <summary>
        /// Fades the background in and clears AreWheelsHidden immediately, then returns the
        /// show_wheels transition task.
        /// </summary>
        public Task ShowWheelsAsync()
        {
            ToggleBackgroundFade(true);
            AreWheelsHidden = false;
            return Animation_container_ShowWheels_Async();
        }

        /// <summary>
        /// Sets AreWheelsHidden before hide_wheels starts, so the flag already reads true while the
        /// wheels are still animating out. The background fade is left as it is.
        /// </summary>
        public Task HideWheelsAsync()
        {
            AreWheelsHidden = true;
            return Animation_container_HideWheels_Async();
        }

        /// <summary>
        /// Brings the wheels back through the restore_wheels state. Completion is not the
        /// transition task as on the show path: the event is sent without waiting, and the returned
        /// task comes from TaskUtils.FromEvent on the filter's EventPosted. That event is raised
        /// for the animation_finished event the filter accepts on the animation container, and the
        /// two lambdas attach and detach the handler.
        /// </summary>
        public Task RestoreWheelsAsync()
        {
            ToggleBackgroundFade(true);
            Animation_container_RestoreWheels();
            AreWheelsHidden = false;
            return TaskUtils.FromEvent<Monosyne.Events.Event>(a => _restoreAnimFinishedFilter.EventPosted += a, a => _restoreAnimFinishedFilter.EventPosted -= a);
        }

        /// <summary>
        /// Disposes the finish-balance animator if one exists and detaches the display-mode handler
        /// added in the constructor, then lets the base class dispose the rest.
        /// </summary>
        protected override void OnDispose()
        {
            _sharedAnimator.DisposeIfNotNull();
            Content.Game.Platform.GameView.DisplayModeChange -= OnDisplayModeChange;
            base.OnDispose();
        }

        /// <summary>
        /// Creates an item node that loads an item's scene object through the remote loader. A
        /// non-zero size becomes the node's bounding rectangle, while a zero size keeps the node's
        /// own default. The path is built from the id, so itemId 42 gives
        /// dynamic/features/collections/42/collection.object.
        /// </summary>
        private RemoteResourceNode<ICollectionItemView> CreateRemoteRewardView(int itemId, Size size)
        {
            var view = new RemoteResourceNode<ICollectionItemView>(this.Content.Game, _remoteResourceLoader);
            if (!size.IsValueZero())
            {
                view.BoundingRect = new Rectangle(size);
            }
            view.Path = $"dynamic/features/collections/{itemId}/collection.object";
            return view;
        }
        
        /// <summary>
        /// Binds every node field by id. Lookups run parent first: each one searches under a field
        /// assigned earlier, such as _background under _dark_background or _right_panel_balance_txt
        /// under _side_panel_right. Moving a line above its parent's would read a field that is
        /// still unset. The base implementation runs after all fields are assigned.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Top-level nodes are found directly under the root.
            this._dark_background = this._rootNode.FindById<ControlNode>("dark_background");
            this._animation_container = this._rootNode.FindById<ControlNode>("animation_container");
            this._particles_holder = this._rootNode.FindById<ControlNode>("particles_holder");
            this._background = this._dark_background.FindById<NinePatchNode>("background");
            // Most of the feature sits under animation_container: both side panels, both popups,
            // the title, the spin button, the wheels and the purchase area.
            this._coins_mc = this._animation_container.FindById<ContainerNode>("coins_mc");
            this._side_panel_right = this._animation_container.FindById<ControlNode>("side_panel_right");
            this._side_panel_left = this._animation_container.FindById<ControlNode>("side_panel_left");
            this._finish_popup_container = this._animation_container.FindById<ControlNode>("finish_popup_container");
            this._title_container = this._animation_container.FindById<ControlNode>("title_container");
            this._spin_button_container = this._animation_container.FindById<ControlNode>("spin_button_container");
            this._wheels_cont = this._animation_container.FindById<ScreenAlignmentNode>("wheels_cont");
            this._collections_panel = this._animation_container.FindById<ControlNode>("collections_panel");
            this._spin_purchase_cont = this._animation_container.FindById<ControlNode>("spin_purchase_cont");
            this._respin_popup = this._animation_container.FindById<ControlNode>("respin_popup");
            // Contents of the right and then the left side panel: balance text, particle end
            // points, star particles, collected items and the multiplier.
            this._right_panel_balance_txt = this._side_panel_right.FindById<BitmapTextNode>("right_panel_balance_txt");
            this._right_panel_particles_end_point = this._side_panel_right.FindById<ContainerNode>("right_panel_particles_end_point");
            this._right_star_particles = this._side_panel_right.FindById<ControlNode>("right_star_particles");
            this._collected_items_container = this._side_panel_left.FindById<ContainerNode>("collected_items_container");
            this._coins_multiplier_container = this._side_panel_left.FindById<ControlNode>("coins_multiplier_container");
            this._left_panel_particles_end_point = this._side_panel_left.FindById<ContainerNode>("left_panel_particles_end_point");
            this._left_star_particles = this._side_panel_left.FindById<ControlNode>("left_star_particles");
            // Second level: the finish popup content, the spin highlight, the inner wheels
            // container, the collections render states, the purchase area and the respin prize
            // boxes.
            this._content_container = this._finish_popup_container.FindById<ControlNode>("content_container");
            this._spin_btn_highlight = this._spin_button_container.FindById<ControlNode>("spin_btn_highlight");
            this._wheels_cont_wheels_cont = this._wheels_cont.FindById<ContainerNode>("wheels_cont");
            this._rt_states = this._collections_panel.FindById<ControlNode>("rt_states");
            this._loot_tooltip_placeholder = this._spin_purchase_cont.FindById<ContainerNode>("loot_tooltip_placeholder");
            this._info_button = this._spin_purchase_cont.FindById<ButtonNode>("info_button");
            this._spin_purchase_container = this._spin_purchase_cont.FindById<ContainerNode>("spin_purchase_container");
            this._prize_box_3 = this._respin_popup.FindById<ContainerNode>("prize_box_3");
            this._prize_box_2 = this._respin_popup.FindById<ContainerNode>("prize_box_2");
            this._prize_box_1 = this._respin_popup.FindById<ContainerNode>("prize_box_1");
            this._prize_box_0 = this._respin_popup.FindById<ContainerNode>("prize_box_0");
            this._popup_respin_btn = this._respin_popup.FindById<ButtonNode>("popup_respin_btn");
            this._popup_collect_btn = this._respin_popup.FindById<ButtonNode>("popup_collect_btn");
            // Nodes inside the multiplier container and the finish popup content: caption,
            // collected items, balance text, button row and the three placeholders exposed as
            // public containers.
            this._coins_multiplier = this._coins_multiplier_container.FindById<BitmapTextNode>("coins_multiplier");
            this._caption = this._content_container.FindById<ControlNode>("caption");
            this._popup_collected_items_container = this._content_container.FindById<ContainerNode>("popup_collected_items_container");
            this._balance_txt = this._content_container.FindById<MultilineBitmapTextNode>("balance_txt");
            this._finish_popup_buttons_container = this._content_container.FindById<ContainerNode>("finish_popup_buttons_container");
            this._postcard_placeholder = this._content_container.FindById<ContainerNode>("postcard_placeholder");
            this._field_placeholder = this._content_container.FindById<ContainerNode>("field_placeholder");
            this._award_size_placeholder = this._content_container.FindById<ContainerNode>("award_size_placeholder");
            this._center_btn_content = this._spin_btn_highlight.FindById<ControlNode>("center_btn_content");
            // Wheel nodes and particle start points are also bound here by fixed id under the
            // inner wheels container. This is separate from the constructor's index loop, which
            // searches from the root.
            this._wheel_3 = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_3");
            this._wheel_2 = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_2");
            this._wheel_1 = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_1");
            this._wheel_0 = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_0");
            this._wheel_3_particles_start_point = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_3_particles_start_point");
            this._wheel_0_particles_start_point = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_0_particles_start_point");
            this._wheel_1_particles_start_point = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_1_particles_start_point");
            this._wheel_2_particles_start_point = this._wheels_cont_wheels_cont.FindById<ContainerNode>("wheel_2_particles_start_point");
            this._avataras = this._rt_states.FindById<RenderTargetNode>("avataras");
            this._no_thanks_btn = this._spin_purchase_container.FindById<ButtonNode>("no_thanks_btn");
            // Each button's click sound is a child with the shared id mc_sfxButtonSound, so it is
            // looked up under its own button.
            this._spin_btn_highlight_mc_sfxButtonSound = this._spin_btn_highlight.FindById<SoundNode>("mc_sfxButtonSound");
            this._popup_respin_btn_mc_sfxButtonSound = this._popup_respin_btn.FindById<SoundNode>("mc_sfxButtonSound");
            this._popup_collect_btn_mc_sfxButtonSound = this._popup_collect_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // The same prize_content nodes the constructor gathers into _respinPrizeContents,
            // reached through the same prize_box_N path.
            this._prize_box_3_prize_content = this._prize_box_3.FindById<ControlNode>("prize_content");
            this._prize_box_2_prize_content = this._prize_box_2.FindById<ControlNode>("prize_content");
            this._prize_box_1_prize_content = this._prize_box_1.FindById<ControlNode>("prize_content");
            this._prize_box_0_prize_content = this._prize_box_0.FindById<ControlNode>("prize_content");
            // The three finish-popup collect buttons, then the centre balance text and the spin
            // button inside the spin highlight.
            this._collect_and_share_btn = this._finish_popup_buttons_container.FindById<ButtonNode>("collect_and_share_btn");
            this._collect_only_btn = this._finish_popup_buttons_container.FindById<ButtonNode>("collect_only_btn");
            this._collect_btn = this._finish_popup_buttons_container.FindById<ButtonNode>("collect_btn");
            this._center_btn_content_balance_txt = this._center_btn_content.FindById<BitmapTextNode>("balance_txt");
            this._spin_btn = this._center_btn_content.FindById<ButtonNode>("spin_btn");
            // The twelve item slots of the render target; their sub-nodes are bound after the
            // prize box details.
            this._item_0 = this._avataras.FindById<ContainerNode>("item_0");
            this._item_1 = this._avataras.FindById<ContainerNode>("item_1");
            this._item_2 = this._avataras.FindById<ContainerNode>("item_2");
            this._item_3 = this._avataras.FindById<ContainerNode>("item_3");
            this._item_4 = this._avataras.FindById<ContainerNode>("item_4");
            this._item_5 = this._avataras.FindById<ContainerNode>("item_5");
            this._item_6 = this._avataras.FindById<ContainerNode>("item_6");
            this._item_7 = this._avataras.FindById<ContainerNode>("item_7");
            this._item_8 = this._avataras.FindById<ContainerNode>("item_8");
            this._item_9 = this._avataras.FindById<ContainerNode>("item_9");
            this._item_10 = this._avataras.FindById<ContainerNode>("item_10");
            this._item_11 = this._avataras.FindById<ContainerNode>("item_11");
            // This sound belongs to no_thanks_btn, even though its field name has no button
            // prefix.
            this._mc_sfxButtonSound = this._no_thanks_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // For each prize box: the coin value text, the item slot and the new label.
            this._prize_box_3_prize_content_prize_value = this._prize_box_3_prize_content.FindById<MultilineBitmapTextNode>("prize_value");
            this._prize_box_2_prize_content_prize_value = this._prize_box_2_prize_content.FindById<MultilineBitmapTextNode>("prize_value");
            this._prize_box_1_prize_content_prize_value = this._prize_box_1_prize_content.FindById<MultilineBitmapTextNode>("prize_value");
            this._prize_box_0_prize_content_prize_value = this._prize_box_0_prize_content.FindById<MultilineBitmapTextNode>("prize_value");
            this._prize_box_3_prize_content_item_container = this._prize_box_3_prize_content.FindById<ContainerNode>("item_container");
            this._prize_box_2_prize_content_item_container = this._prize_box_2_prize_content.FindById<ContainerNode>("item_container");
            this._prize_box_1_prize_content_item_container = this._prize_box_1_prize_content.FindById<ContainerNode>("item_container");
            this._prize_box_0_prize_content_item_container = this._prize_box_0_prize_content.FindById<ContainerNode>("item_container");
            this._prize_box_3_prize_content_new_label = this._prize_box_3_prize_content.FindById<ControlNode>("new_label");
            this._prize_box_2_prize_content_new_label = this._prize_box_2_prize_content.FindById<ControlNode>("new_label");
            this._prize_box_1_prize_content_new_label = this._prize_box_1_prize_content.FindById<ControlNode>("new_label");
            this._prize_box_0_prize_content_new_label = this._prize_box_0_prize_content.FindById<ControlNode>("new_label");
            this._collect_and_share_btn_mc_sfxButtonSound = this._collect_and_share_btn.FindById<SoundNode>("mc_sfxButtonSound");
            this._collect_only_btn_mc_sfxButtonSound = this._collect_only_btn.FindById<SoundNode>("mc_sfxButtonSound");
            this._collect_btn_mc_sfxButtonSound = this._collect_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // For each item slot: its placeholder state node, its green border, and then the item
            // container inside the placeholder.
            this._item_0_placeholder_states = this._item_0.FindById<ControlNode>("placeholder_states");
            this._item_1_placeholder_states = this._item_1.FindById<ControlNode>("placeholder_states");
            this._item_2_placeholder_states = this._item_2.FindById<ControlNode>("placeholder_states");
            this._item_3_placeholder_states = this._item_3.FindById<ControlNode>("placeholder_states");
            this._item_4_placeholder_states = this._item_4.FindById<ControlNode>("placeholder_states");
            this._item_5_placeholder_states = this._item_5.FindById<ControlNode>("placeholder_states");
            this._item_6_placeholder_states = this._item_6.FindById<ControlNode>("placeholder_states");
            this._item_7_placeholder_states = this._item_7.FindById<ControlNode>("placeholder_states");
            this._item_8_placeholder_states = this._item_8.FindById<ControlNode>("placeholder_states");
            this._item_9_placeholder_states = this._item_9.FindById<ControlNode>("placeholder_states");
            this._item_10_placeholder_states = this._item_10.FindById<ControlNode>("placeholder_states");
            this._item_11_placeholder_states = this._item_11.FindById<ControlNode>("placeholder_states");
            this._item_0_green_border = this._item_0.FindById<ControlNode>("green_border");
            this._item_1_green_border = this._item_1.FindById<ControlNode>("green_border");
            this._item_2_green_border = this._item_2.FindById<ControlNode>("green_border");
            this._item_3_green_border = this._item_3.FindById<ControlNode>("green_border");
            this._item_4_green_border = this._item_4.FindById<ControlNode>("green_border");
            this._item_5_green_border = this._item_5.FindById<ControlNode>("green_border");
            this._item_6_green_border = this._item_6.FindById<ControlNode>("green_border");
            this._item_7_green_border = this._item_7.FindById<ControlNode>("green_border");
            this._item_8_green_border = this._item_8.FindById<ControlNode>("green_border");
            this._item_9_green_border = this._item_9.FindById<ControlNode>("green_border");
            this._item_10_green_border = this._item_10.FindById<ControlNode>("green_border");
            this._item_11_green_border = this._item_11.FindById<ControlNode>("green_border");
            this._item_0_placeholder_states_item_container = this._item_0_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_1_placeholder_states_item_container = this._item_1_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_2_placeholder_states_item_container = this._item_2_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_3_placeholder_states_item_container = this._item_3_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_4_placeholder_states_item_container = this._item_4_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_5_placeholder_states_item_container = this._item_5_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_6_placeholder_states_item_container = this._item_6_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_7_placeholder_states_item_container = this._item_7_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_8_placeholder_states_item_container = this._item_8_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_9_placeholder_states_item_container = this._item_9_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_10_placeholder_states_item_container = this._item_10_placeholder_states.FindById<ContainerNode>("item_container");
            this._item_11_placeholder_states_item_container = this._item_11_placeholder_states.FindById<ContainerNode>("item_container");
            // Runs after all lookups, so base initialization can rely on the fields above.
            base.InitializeComponents();
        }
        /// <summary>
        /// State helpers. Each pair sends one event id to a node's state machine: the plain form
        /// calls SendEvent and returns at once, and the _Async form goes through SendEventAsync and
        /// returns its task. The dark background takes default, show, hide and dark.
        /// </summary>
        private void Dark_background_Default()
        {
            this._dark_background.StateMachine.SendEvent("default");
        }
        private Task Dark_background_Default_Async()
        {
            return SendEventAsync(_dark_background, "default");
        }
        
        private void Dark_background_Show()
        {
            this._dark_background.StateMachine.SendEvent("show");
        }
        private Task Dark_background_Show_Async()
        {
            return SendEventAsync(_dark_background, "show");
        }
        
        private void Dark_background_Hide()
        {
            this._dark_background.StateMachine.SendEvent("hide");
        }
        private Task Dark_background_Hide_Async()
        {
            return SendEventAsync(_dark_background, "hide");
        }
        
        private void Dark_background_Dark()
        {
            this._dark_background.StateMachine.SendEvent("dark");
        }
        private Task Dark_background_Dark_Async()
        {
            return SendEventAsync(_dark_background, "dark");
        }
        
        /// <summary>
        /// Animation container events. show_message, show_wheels, restore_wheels and hide_wheels
        /// back the public message and wheel methods, and RestoreWheelsAsync waits for
        /// animation_finished after sending restore_wheels.
        /// </summary>
        private void Animation_container_DefaultState()
        {
            this._animation_container.StateMachine.SendEvent("default_state");
        }
        private Task Animation_container_DefaultState_Async()
        {
            return SendEventAsync(_animation_container, "default_state");
        }
        
        private void Animation_container_ShowMessage()
        {
            this._animation_container.StateMachine.SendEvent("show_message");
        }
        private Task Animation_container_ShowMessage_Async()
        {
            return SendEventAsync(_animation_container, "show_message");
        }
        
        private void Animation_container_ShowWheels()
        {
            this._animation_container.StateMachine.SendEvent("show_wheels");
        }
        private Task Animation_container_ShowWheels_Async()
        {
            return SendEventAsync(_animation_container, "show_wheels");
        }
        
        private void Animation_container_RestoreWheels()
        {
            this._animation_container.StateMachine.SendEvent("restore_wheels");
        }
        private Task Animation_container_RestoreWheels_Async()
        {
            return SendEventAsync(_animation_container, "restore_wheels");
        }
        
        private void Animation_container_HideWheels()
        {
            this._animation_container.StateMachine.SendEvent("hide_wheels");
        }
        private Task Animation_container_HideWheels_Async()
        {
            return SendEventAsync(_animation_container, "hide_wheels");
        }
        
        /// <summary>
        /// Side panel layouts chosen by OnDisplayModeChange. Both panels use the same two ids, wide
        /// and narrow.
        /// </summary>
        private void Side_panel_right_Wide()
        {
            this._side_panel_right.StateMachine.SendEvent("wide");
        }
        private Task Side_panel_right_Wide_Async()
        {
            return SendEventAsync(_side_panel_right, "wide");
        }
        
        private void Side_panel_right_Narrow()
        {
            this._side_panel_right.StateMachine.SendEvent("narrow");
        }
        private Task Side_panel_right_Narrow_Async()
        {
            return SendEventAsync(_side_panel_right, "narrow");
        }
        
        /// <summary>
        /// Star particle nodes for the right panel. AnimateRightParticles sends show, and hide
        /// exists only as a helper.
        /// </summary>
        private void Right_star_particles_Hide()
        {
            this._right_star_particles.StateMachine.SendEvent("hide");
        }
        private Task Right_star_particles_Hide_Async()
        {
            return SendEventAsync(_right_star_particles, "hide");
        }
        
        private void Right_star_particles_Show()
        {
            this._right_star_particles.StateMachine.SendEvent("show");
        }
        private Task Right_star_particles_Show_Async()
        {
            return SendEventAsync(_right_star_particles, "show");
        }
        
        /// <summary>
        /// Left panel layouts, switched together with the right panel's.
        /// </summary>
        private void Side_panel_left_Wide()
        {
            this._side_panel_left.StateMachine.SendEvent("wide");
        }
        private Task Side_panel_left_Wide_Async()
        {
            return SendEventAsync(_side_panel_left, "wide");
        }
        
        private void Side_panel_left_Narrow()
        {
            this._side_panel_left.StateMachine.SendEvent("narrow");
        }
        private Task Side_panel_left_Narrow_Async()
        {
            return SendEventAsync(_side_panel_left, "narrow");
        }
        
        /// <summary>
        /// Coins multiplier container, switched by ToggleCoinsMultiplierContainer.
        /// </summary>
        private void Coins_multiplier_container_Show()
        {
            this._coins_multiplier_container.StateMachine.SendEvent("show");
        }
        private Task Coins_multiplier_container_Show_Async()
        {
            return SendEventAsync(_coins_multiplier_container, "show");
        }
        
        private void Coins_multiplier_container_Hide()
        {
            this._coins_multiplier_container.StateMachine.SendEvent("hide");
        }
        private Task Coins_multiplier_container_Hide_Async()
        {
            return SendEventAsync(_coins_multiplier_container, "hide");
        }
        
        /// <summary>
        /// Left panel star particles, shown by AnimateLeftParticles.
        /// </summary>
        private void Left_star_particles_Hide()
        {
            this._left_star_particles.StateMachine.SendEvent("hide");
        }
        private Task Left_star_particles_Hide_Async()
        {
            return SendEventAsync(_left_star_particles, "hide");
        }
        
        private void Left_star_particles_Show()
        {
            this._left_star_particles.StateMachine.SendEvent("show");
        }
        private Task Left_star_particles_Show_Async()
        {
            return SendEventAsync(_left_star_particles, "show");
        }
        
        /// <summary>
        /// Finish popup container. show and hide are awaited by the finish dialog methods, and
        /// empty is a third state.
        /// </summary>
        private void Finish_popup_container_Empty()
        {
            this._finish_popup_container.StateMachine.SendEvent("empty");
        }
        private Task Finish_popup_container_Empty_Async()
        {
            return SendEventAsync(_finish_popup_container, "empty");
        }
        
        private void Finish_popup_container_Show()
        {
            this._finish_popup_container.StateMachine.SendEvent("show");
        }
        private Task Finish_popup_container_Show_Async()
        {
            return SendEventAsync(_finish_popup_container, "show");
        }
        
        private void Finish_popup_container_Hide()
        {
            this._finish_popup_container.StateMachine.SendEvent("hide");
        }
        private Task Finish_popup_container_Hide_Async()
        {
            return SendEventAsync(_finish_popup_container, "hide");
        }
        
        /// <summary>
        /// Content container variants. The ids pair up: static_share with hide_static_share,
        /// static_no_share with hide_static_no_share, and each show_collection_complete id with its
        /// hide_ counterpart. The public finish-dialog methods depend on sending the hide that
        /// matches the variant shown.
        /// </summary>
        private void Content_container_StaticShare()
        {
            this._content_container.StateMachine.SendEvent("static_share");
        }
        private Task Content_container_StaticShare_Async()
        {
            return SendEventAsync(_content_container, "static_share");
        }
        
        private void Content_container_StaticNoShare()
        {
            this._content_container.StateMachine.SendEvent("static_no_share");
        }
        private Task Content_container_StaticNoShare_Async()
        {
            return SendEventAsync(_content_container, "static_no_share");
        }
        
        private void Content_container_ShowCollectionCompleteShare()
        {
            this._content_container.StateMachine.SendEvent("show_collection_complete_share");
        }
        private Task Content_container_ShowCollectionCompleteShare_Async()
        {
            return SendEventAsync(_content_container, "show_collection_complete_share");
        }
        
        private void Content_container_ShowCollectionCompleteNoShare()
        {
            this._content_container.StateMachine.SendEvent("show_collection_complete_no_share");
        }
        private Task Content_container_ShowCollectionCompleteNoShare_Async()
        {
            return SendEventAsync(_content_container, "show_collection_complete_no_share");
        }
        
        private void Content_container_HideCollectionCompleteShare()
        {
            this._content_container.StateMachine.SendEvent("hide_collection_complete_share");
        }
        private Task Content_container_HideCollectionCompleteShare_Async()
        {
            return SendEventAsync(_content_container, "hide_collection_complete_share");
        }
        
        private void Content_container_HideCollectionCompleteNoShare()
        {
            this._content_container.StateMachine.SendEvent("hide_collection_complete_no_share");
        }
        private Task Content_container_HideCollectionCompleteNoShare_Async()
        {
            return SendEventAsync(_content_container, "hide_collection_complete_no_share");
        }
        
        private void Content_container_HideStaticShare()
        {
            this._content_container.StateMachine.SendEvent("hide_static_share");
        }
        private Task Content_container_HideStaticShare_Async()
        {
            return SendEventAsync(_content_container, "hide_static_share");
        }
        
        private void Content_container_HideStaticNoShare()
        {
            this._content_container.StateMachine.SendEvent("hide_static_no_share");
        }
        private Task Content_container_HideStaticNoShare_Async()
        {
            return SendEventAsync(_content_container, "hide_static_no_share");
        }
        
        /// <summary>
        /// Caption states. ShowFinishDialogAsync sets wheel_won; collection_complete is available
        /// here as a helper.
        /// </summary>
        private void Caption_WheelWon()
        {
            this._caption.StateMachine.SendEvent("wheel_won");
        }
        private Task Caption_WheelWon_Async()
        {
            return SendEventAsync(_caption, "wheel_won");
        }
        
        private void Caption_CollectionComplete()
        {
            this._caption.StateMachine.SendEvent("collection_complete");
        }
        private Task Caption_CollectionComplete_Async()
        {
            return SendEventAsync(_caption, "collection_complete");
        }
        
        /// <summary>
        /// up events for the three finish popup buttons.
        /// </summary>
        private void Collect_and_share_btn_Up()
        {
            this._collect_and_share_btn.StateMachine.SendEvent("up");
        }
        private Task Collect_and_share_btn_Up_Async()
        {
            return SendEventAsync(_collect_and_share_btn, "up");
        }
        
        private void Collect_only_btn_Up()
        {
            this._collect_only_btn.StateMachine.SendEvent("up");
        }
        private Task Collect_only_btn_Up_Async()
        {
            return SendEventAsync(_collect_only_btn, "up");
        }
        
        private void Collect_btn_Up()
        {
            this._collect_btn.StateMachine.SendEvent("up");
        }
        private Task Collect_btn_Up_Async()
        {
            return SendEventAsync(_collect_btn, "up");
        }
        
        /// <summary>
        /// Title variants. ShowMessageAsync reaches these ids through StateUtils.ToState with
        /// win_{0} rather than through these helpers.
        /// </summary>
        private void Title_container_Win3()
        {
            this._title_container.StateMachine.SendEvent("win_3");
        }
        private Task Title_container_Win3_Async()
        {
            return SendEventAsync(_title_container, "win_3");
        }
        
        private void Title_container_Win2()
        {
            this._title_container.StateMachine.SendEvent("win_2");
        }
        private Task Title_container_Win2_Async()
        {
            return SendEventAsync(_title_container, "win_2");
        }
        
        private void Title_container_Win1()
        {
            this._title_container.StateMachine.SendEvent("win_1");
        }
        private Task Title_container_Win1_Async()
        {
            return SendEventAsync(_title_container, "win_1");
        }
        
        /// <summary>
        /// Spin button container. CollapseSpinContainer uses empty, and ToggleSpinContainerAsync
        /// uses show and hide.
        /// </summary>
        private void Spin_button_container_ShowMessage()
        {
            this._spin_button_container.StateMachine.SendEvent("show_message");
        }
        private Task Spin_button_container_ShowMessage_Async()
        {
            return SendEventAsync(_spin_button_container, "show_message");
        }
        
        private void Spin_button_container_Hide()
        {
            this._spin_button_container.StateMachine.SendEvent("hide");
        }
        private Task Spin_button_container_Hide_Async()
        {
            return SendEventAsync(_spin_button_container, "hide");
        }
        
        private void Spin_button_container_Empty()
        {
            this._spin_button_container.StateMachine.SendEvent("empty");
        }
        private Task Spin_button_container_Empty_Async()
        {
            return SendEventAsync(_spin_button_container, "empty");
        }
        
        private void Spin_button_container_Show()
        {
            this._spin_button_container.StateMachine.SendEvent("show");
        }
        private Task Spin_button_container_Show_Async()
        {
            return SendEventAsync(_spin_button_container, "show");
        }
        
        /// <summary>
        /// Spin highlight pressed and released states.
        /// </summary>
        private void Spin_btn_highlight_Up()
        {
            this._spin_btn_highlight.StateMachine.SendEvent("up");
        }
        private Task Spin_btn_highlight_Up_Async()
        {
            return SendEventAsync(_spin_btn_highlight, "up");
        }
        
        private void Spin_btn_highlight_Down()
        {
            this._spin_btn_highlight.StateMachine.SendEvent("down");
        }
        private Task Spin_btn_highlight_Down_Async()
        {
            return SendEventAsync(_spin_btn_highlight, "down");
        }
        
        /// <summary>
        /// Centre button content. It takes the same show_message, show_wheels and restore_wheels
        /// ids as the animation container, but nothing above sends them here.
        /// </summary>
        private void Center_btn_content_ShowMessage()
        {
            this._center_btn_content.StateMachine.SendEvent("show_message");
        }
        private Task Center_btn_content_ShowMessage_Async()
        {
            return SendEventAsync(_center_btn_content, "show_message");
        }
        
        private void Center_btn_content_ShowWheels()
        {
            this._center_btn_content.StateMachine.SendEvent("show_wheels");
        }
        private Task Center_btn_content_ShowWheels_Async()
        {
            return SendEventAsync(_center_btn_content, "show_wheels");
        }
        
        private void Center_btn_content_RestoreWheels()
        {
            this._center_btn_content.StateMachine.SendEvent("restore_wheels");
        }
        private Task Center_btn_content_RestoreWheels_Async()
        {
            return SendEventAsync(_center_btn_content, "restore_wheels");
        }
        
        private void Spin_btn_Up()
        {
            this._spin_btn.StateMachine.SendEvent("up");
        }
        private Task Spin_btn_Up_Async()
        {
            return SendEventAsync(_spin_btn, "up");
        }
        
        /// <summary>
        /// Collections panel. ToggleCollectionsPanel uses show and hide, and empty is a third
        /// state.
        /// </summary>
        private void Collections_panel_Empty()
        {
            this._collections_panel.StateMachine.SendEvent("empty");
        }
        private Task Collections_panel_Empty_Async()
        {
            return SendEventAsync(_collections_panel, "empty");
        }
        
        private void Collections_panel_Show()
        {
            this._collections_panel.StateMachine.SendEvent("show");
        }
        private Task Collections_panel_Show_Async()
        {
            return SendEventAsync(_collections_panel, "show");
        }
        
        private void Collections_panel_Hide()
        {
            this._collections_panel.StateMachine.SendEvent("hide");
        }
        private Task Collections_panel_Hide_Async()
        {
            return SendEventAsync(_collections_panel, "hide");
        }
        
        /// <summary>
        /// Render-target states for the item slots: redraw and once.
        /// </summary>
        private void Rt_states_Redraw()
        {
            this._rt_states.StateMachine.SendEvent("redraw");
        }
        private Task Rt_states_Redraw_Async()
        {
            return SendEventAsync(_rt_states, "redraw");
        }
        
        private void Rt_states_Once()
        {
            this._rt_states.StateMachine.SendEvent("once");
        }
        private Task Rt_states_Once_Async()
        {
            return SendEventAsync(_rt_states, "once");
        }
        
        /// <summary>
        /// Item slot helpers, repeated for slots 0 to 11. placeholder_states takes show_regular or
        /// show_dimmed, and green_border takes show_border or hide_border.
        /// </summary>
        private void Item_0_placeholder_states_ShowRegular()
        {
            this._item_0_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_0_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_0_placeholder_states, "show_regular");
        }
        
        private void Item_0_placeholder_states_ShowDimmed()
        {
            this._item_0_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_0_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_0_placeholder_states, "show_dimmed");
        }
        
        private void Item_0_green_border_HideBorder()
        {
            this._item_0_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_0_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_0_green_border, "hide_border");
        }
        
        private void Item_0_green_border_ShowBorder()
        {
            this._item_0_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_0_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_0_green_border, "show_border");
        }
        
        private void Item_1_placeholder_states_ShowRegular()
        {
            this._item_1_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_1_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_1_placeholder_states, "show_regular");
        }
        
        private void Item_1_placeholder_states_ShowDimmed()
        {
            this._item_1_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_1_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_1_placeholder_states, "show_dimmed");
        }
        
        private void Item_1_green_border_HideBorder()
        {
            this._item_1_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_1_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_1_green_border, "hide_border");
        }
        
        private void Item_1_green_border_ShowBorder()
        {
            this._item_1_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_1_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_1_green_border, "show_border");
        }
        
        private void Item_2_placeholder_states_ShowRegular()
        {
            this._item_2_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_2_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_2_placeholder_states, "show_regular");
        }
        
        private void Item_2_placeholder_states_ShowDimmed()
        {
            this._item_2_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_2_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_2_placeholder_states, "show_dimmed");
        }
        
        private void Item_2_green_border_HideBorder()
        {
            this._item_2_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_2_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_2_green_border, "hide_border");
        }
        
        private void Item_2_green_border_ShowBorder()
        {
            this._item_2_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_2_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_2_green_border, "show_border");
        }
        
        private void Item_3_placeholder_states_ShowRegular()
        {
            this._item_3_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_3_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_3_placeholder_states, "show_regular");
        }
        
        private void Item_3_placeholder_states_ShowDimmed()
        {
            this._item_3_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_3_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_3_placeholder_states, "show_dimmed");
        }
        
        private void Item_3_green_border_HideBorder()
        {
            this._item_3_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_3_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_3_green_border, "hide_border");
        }
        
        private void Item_3_green_border_ShowBorder()
        {
            this._item_3_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_3_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_3_green_border, "show_border");
        }
        
        /// <summary>
        /// Slot 4 onward repeat the same four event ids, each against its own slot's nodes.
        /// </summary>
        private void Item_4_placeholder_states_ShowRegular()
        {
            this._item_4_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_4_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_4_placeholder_states, "show_regular");
        }
        
        private void Item_4_placeholder_states_ShowDimmed()
        {
            this._item_4_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_4_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_4_placeholder_states, "show_dimmed");
        }
        
        private void Item_4_green_border_HideBorder()
        {
            this._item_4_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_4_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_4_green_border, "hide_border");
        }
        
        private void Item_4_green_border_ShowBorder()
        {
            this._item_4_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_4_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_4_green_border, "show_border");
        }
        
        private void Item_5_placeholder_states_ShowRegular()
        {
            this._item_5_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_5_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_5_placeholder_states, "show_regular");
        }
        
        private void Item_5_placeholder_states_ShowDimmed()
        {
            this._item_5_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_5_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_5_placeholder_states, "show_dimmed");
        }
        
        private void Item_5_green_border_HideBorder()
        {
            this._item_5_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_5_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_5_green_border, "hide_border");
        }
        
        private void Item_5_green_border_ShowBorder()
        {
            this._item_5_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_5_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_5_green_border, "show_border");
        }
        
        private void Item_6_placeholder_states_ShowRegular()
        {
            this._item_6_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_6_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_6_placeholder_states, "show_regular");
        }
        
        private void Item_6_placeholder_states_ShowDimmed()
        {
            this._item_6_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_6_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_6_placeholder_states, "show_dimmed");
        }
        
        private void Item_6_green_border_HideBorder()
        {
            this._item_6_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_6_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_6_green_border, "hide_border");
        }
        
        private void Item_6_green_border_ShowBorder()
        {
            this._item_6_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_6_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_6_green_border, "show_border");
        }
        
        private void Item_7_placeholder_states_ShowRegular()
        {
            this._item_7_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_7_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_7_placeholder_states, "show_regular");
        }
        
        private void Item_7_placeholder_states_ShowDimmed()
        {
            this._item_7_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_7_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_7_placeholder_states, "show_dimmed");
        }
        
        private void Item_7_green_border_HideBorder()
        {
            this._item_7_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_7_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_7_green_border, "hide_border");
        }
        
        private void Item_7_green_border_ShowBorder()
        {
            this._item_7_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_7_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_7_green_border, "show_border");
        }
        
        /// <summary>
        /// Slots 8 to 11 follow the same pattern.
        /// </summary>
        private void Item_8_placeholder_states_ShowRegular()
        {
            this._item_8_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_8_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_8_placeholder_states, "show_regular");
        }
        
        private void Item_8_placeholder_states_ShowDimmed()
        {
            this._item_8_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_8_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_8_placeholder_states, "show_dimmed");
        }
        
        private void Item_8_green_border_HideBorder()
        {
            this._item_8_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_8_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_8_green_border, "hide_border");
        }
        
        private void Item_8_green_border_ShowBorder()
        {
            this._item_8_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_8_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_8_green_border, "show_border");
        }
        
        private void Item_9_placeholder_states_ShowRegular()
        {
            this._item_9_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_9_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_9_placeholder_states, "show_regular");
        }
        
        private void Item_9_placeholder_states_ShowDimmed()
        {
            this._item_9_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_9_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_9_placeholder_states, "show_dimmed");
        }
        
        private void Item_9_green_border_HideBorder()
        {
            this._item_9_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_9_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_9_green_border, "hide_border");
        }
        
        private void Item_9_green_border_ShowBorder()
        {
            this._item_9_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_9_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_9_green_border, "show_border");
        }
        
        private void Item_10_placeholder_states_ShowRegular()
        {
            this._item_10_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_10_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_10_placeholder_states, "show_regular");
        }
        
        private void Item_10_placeholder_states_ShowDimmed()
        {
            this._item_10_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_10_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_10_placeholder_states, "show_dimmed");
        }
        
        private void Item_10_green_border_HideBorder()
        {
            this._item_10_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_10_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_10_green_border, "hide_border");
        }
        
        private void Item_10_green_border_ShowBorder()
        {
            this._item_10_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_10_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_10_green_border, "show_border");
        }
        
        /// <summary>
        /// Last item slot, index 11, matching the twelve slots bound under _avataras.
        /// </summary>
        private void Item_11_placeholder_states_ShowRegular()
        {
            this._item_11_placeholder_states.StateMachine.SendEvent("show_regular");
        }
        private Task Item_11_placeholder_states_ShowRegular_Async()
        {
            return SendEventAsync(_item_11_placeholder_states, "show_regular");
        }
        
        private void Item_11_placeholder_states_ShowDimmed()
        {
            this._item_11_placeholder_states.StateMachine.SendEvent("show_dimmed");
        }
        private Task Item_11_placeholder_states_ShowDimmed_Async()
        {
            return SendEventAsync(_item_11_placeholder_states, "show_dimmed");
        }
        
        private void Item_11_green_border_HideBorder()
        {
            this._item_11_green_border.StateMachine.SendEvent("hide_border");
        }
        private Task Item_11_green_border_HideBorder_Async()
        {
            return SendEventAsync(_item_11_green_border, "hide_border");
        }
        
        private void Item_11_green_border_ShowBorder()
        {
            this._item_11_green_border.StateMachine.SendEvent("show_border");
        }
        private Task Item_11_green_border_ShowBorder_Async()
        {
            return SendEventAsync(_item_11_green_border, "show_border");
        }
        
        /// <summary>
        /// Outer purchase container. TogglePurchaseContainer sends default to hide it and show to
        /// show it.
        /// </summary>
        private void Spin_purchase_cont_Default()
        {
            this._spin_purchase_cont.StateMachine.SendEvent("default");
        }
        private Task Spin_purchase_cont_Default_Async()
        {
            return SendEventAsync(_spin_purchase_cont, "default");
        }
        
        private void Spin_purchase_cont_Show()
        {
            this._spin_purchase_cont.StateMachine.SendEvent("show");
        }
        private Task Spin_purchase_cont_Show_Async()
        {
            return SendEventAsync(_spin_purchase_cont, "show");
        }
        
        /// <summary>
        /// up events for the info button and the no-thanks button.
        /// </summary>
        private void Info_button_Up()
        {
            this._info_button.StateMachine.SendEvent("up");
        }
        private Task Info_button_Up_Async()
        {
            return SendEventAsync(_info_button, "up");
        }
        
        private void No_thanks_btn_Up()
        {
            this._no_thanks_btn.StateMachine.SendEvent("up");
        }
        private Task No_thanks_btn_Up_Async()
        {
            return SendEventAsync(_no_thanks_btn, "up");
        }
        
        /// <summary>
        /// Respin popup. ToggleRespinDialogAsync returns the task for one of these two events.
        /// </summary>
        private void Respin_popup_Hide()
        {
            this._respin_popup.StateMachine.SendEvent("hide");
        }
        private Task Respin_popup_Hide_Async()
        {
            return SendEventAsync(_respin_popup, "hide");
        }
        
        private void Respin_popup_Show()
        {
            this._respin_popup.StateMachine.SendEvent("show");
        }
        private Task Respin_popup_Show_Async()
        {
            return SendEventAsync(_respin_popup, "show");
        }
        
        /// <summary>
        /// Prize box content modes: show_coins, show_question_mark and show_item. The
        /// SetRespinDialog* methods reach these states through StateUtils.ToState on the nodes in
        /// _respinPrizeContents, not through these fixed-index helpers.
        /// </summary>
        private void Prize_box_3_prize_content_ShowCoins()
        {
            this._prize_box_3_prize_content.StateMachine.SendEvent("show_coins");
        }
        private Task Prize_box_3_prize_content_ShowCoins_Async()
        {
            return SendEventAsync(_prize_box_3_prize_content, "show_coins");
        }
        
        private void Prize_box_3_prize_content_ShowQuestionMark()
        {
            this._prize_box_3_prize_content.StateMachine.SendEvent("show_question_mark");
        }
        private Task Prize_box_3_prize_content_ShowQuestionMark_Async()
        {
            return SendEventAsync(_prize_box_3_prize_content, "show_question_mark");
        }
        
        private void Prize_box_3_prize_content_ShowItem()
        {
            this._prize_box_3_prize_content.StateMachine.SendEvent("show_item");
        }
        private Task Prize_box_3_prize_content_ShowItem_Async()
        {
            return SendEventAsync(_prize_box_3_prize_content, "show_item");
        }
        
        /// <summary>
        /// New label states for box 3. SetRespinDialogItemPrize picks between default and
        /// show_label with ToState.
        /// </summary>
        private void Prize_box_3_prize_content_new_label_Default()
        {
            this._prize_box_3_prize_content_new_label.StateMachine.SendEvent("default");
        }
        private Task Prize_box_3_prize_content_new_label_Default_Async()
        {
            return SendEventAsync(_prize_box_3_prize_content_new_label, "default");
        }
        
        private void Prize_box_3_prize_content_new_label_ShowLabel()
        {
            this._prize_box_3_prize_content_new_label.StateMachine.SendEvent("show_label");
        }
        private Task Prize_box_3_prize_content_new_label_ShowLabel_Async()
        {
            return SendEventAsync(_prize_box_3_prize_content_new_label, "show_label");
        }
        
        /// <summary>
        /// Same three modes and label states for prize box 2.
        /// </summary>
        private void Prize_box_2_prize_content_ShowCoins()
        {
            this._prize_box_2_prize_content.StateMachine.SendEvent("show_coins");
        }
        private Task Prize_box_2_prize_content_ShowCoins_Async()
        {
            return SendEventAsync(_prize_box_2_prize_content, "show_coins");
        }
        
        private void Prize_box_2_prize_content_ShowQuestionMark()
        {
            this._prize_box_2_prize_content.StateMachine.SendEvent("show_question_mark");
        }
        private Task Prize_box_2_prize_content_ShowQuestionMark_Async()
        {
            return SendEventAsync(_prize_box_2_prize_content, "show_question_mark");
        }
        
        private void Prize_box_2_prize_content_ShowItem()
        {
            this._prize_box_2_prize_content.StateMachine.SendEvent("show_item");
        }
        private Task Prize_box_2_prize_content_ShowItem_Async()
        {
            return SendEventAsync(_prize_box_2_prize_content, "show_item");
        }
        
        private void Prize_box_2_prize_content_new_label_Default()
        {
            this._prize_box_2_prize_content_new_label.StateMachine.SendEvent("default");
        }
        private Task Prize_box_2_prize_content_new_label_Default_Async()
        {
            return SendEventAsync(_prize_box_2_prize_content_new_label, "default");
        }
        
        private void Prize_box_2_prize_content_new_label_ShowLabel()
        {
            this._prize_box_2_prize_content_new_label.StateMachine.SendEvent("show_label");
        }
        private Task Prize_box_2_prize_content_new_label_ShowLabel_Async()
        {
            return SendEventAsync(_prize_box_2_prize_content_new_label, "show_label");
        }
        
        /// <summary>
        /// Same for prize box 1.
        /// </summary>
        private void Prize_box_1_prize_content_ShowCoins()
        {
            this._prize_box_1_prize_content.StateMachine.SendEvent("show_coins");
        }
        private Task Prize_box_1_prize_content_ShowCoins_Async()
        {
            return SendEventAsync(_prize_box_1_prize_content, "show_coins");
        }
        
        private void Prize_box_1_prize_content_ShowQuestionMark()
        {
            this._prize_box_1_prize_content.StateMachine.SendEvent("show_question_mark");
        }
        private Task Prize_box_1_prize_content_ShowQuestionMark_Async()
        {
            return SendEventAsync(_prize_box_1_prize_content, "show_question_mark");
        }
        
        private void Prize_box_1_prize_content_ShowItem()
        {
            this._prize_box_1_prize_content.StateMachine.SendEvent("show_item");
        }
        private Task Prize_box_1_prize_content_ShowItem_Async()
        {
            return SendEventAsync(_prize_box_1_prize_content, "show_item");
        }
        
        private void Prize_box_1_prize_content_new_label_Default()
        {
            this._prize_box_1_prize_content_new_label.StateMachine.SendEvent("default");
        }
        private Task Prize_box_1_prize_content_new_label_Default_Async()
        {
            return SendEventAsync(_prize_box_1_prize_content_new_label, "default");
        }
        
        private void Prize_box_1_prize_content_new_label_ShowLabel()
        {
            this._prize_box_1_prize_content_new_label.StateMachine.SendEvent("show_label");
        }
        private Task Prize_box_1_prize_content_new_label_ShowLabel_Async()
        {
            return SendEventAsync(_prize_box_1_prize_content_new_label, "show_label");
        }
        
        /// <summary>
        /// Same for prize box 0, the first wheel's box.
        /// </summary>
        private void Prize_box_0_prize_content_ShowCoins()
        {
            this._prize_box_0_prize_content.StateMachine.SendEvent("show_coins");
        }
        private Task Prize_box_0_prize_content_ShowCoins_Async()
        {
            return SendEventAsync(_prize_box_0_prize_content, "show_coins");
        }
        
        private void Prize_box_0_prize_content_ShowQuestionMark()
        {
            this._prize_box_0_prize_content.StateMachine.SendEvent("show_question_mark");
        }
        private Task Prize_box_0_prize_content_ShowQuestionMark_Async()
        {
            return SendEventAsync(_prize_box_0_prize_content, "show_question_mark");
        }
        
        private void Prize_box_0_prize_content_ShowItem()
        {
            this._prize_box_0_prize_content.StateMachine.SendEvent("show_item");
        }
        private Task Prize_box_0_prize_content_ShowItem_Async()
        {
            return SendEventAsync(_prize_box_0_prize_content, "show_item");
        }
        
        private void Prize_box_0_prize_content_new_label_Default()
        {
            this._prize_box_0_prize_content_new_label.StateMachine.SendEvent("default");
        }
        private Task Prize_box_0_prize_content_new_label_Default_Async()
        {
            return SendEventAsync(_prize_box_0_prize_content_new_label, "default");
        }
        
        private void Prize_box_0_prize_content_new_label_ShowLabel()
        {
            this._prize_box_0_prize_content_new_label.StateMachine.SendEvent("show_label");
        }
        private Task Prize_box_0_prize_content_new_label_ShowLabel_Async()
        {
            return SendEventAsync(_prize_box_0_prize_content_new_label, "show_label");
        }
        
        /// <summary>
        /// up events for the respin popup's respin and collect buttons.
        /// </summary>
        private void Popup_respin_btn_Up()
        {
            this._popup_respin_btn.StateMachine.SendEvent("up");
        }
        private Task Popup_respin_btn_Up_Async()
        {
            return SendEventAsync(_popup_respin_btn, "up");
        }
        
        private void Popup_collect_btn_Up()
        {
            this._popup_collect_btn.StateMachine.SendEvent("up");
        }
        private Task Popup_collect_btn_Up_Async()
        {
            return SendEventAsync(_popup_collect_btn, "up");
        }
    }
}
