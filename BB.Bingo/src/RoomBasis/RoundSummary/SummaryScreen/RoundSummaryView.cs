/*
 * Drives the round-summary screen: it finds named nodes in a scene resource, puts result
 * components into their slots, and fades the screen in and out. Callers register components
 * through SetComponents. Each one is routed by its interface to the reward layout, the level slot,
 * the collections frame, the wheel slot or the stars slot, and can later be fetched with
 * GetComponent. A state view added with AddStateView supplies the fly and announce points, with
 * fixed placeholders as the fallback. InitializeFastForward picks one of two fast-forward buttons,
 * and each toggle is reported through FastButtonClicked. Most other visual changes are named
 * events sent to state-machine nodes by small private helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults.View.Components;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views;
using BB.Logging;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using FastForwardButtonType = BB.Features.Communication.Authentication.Dto.FastForwardButtonType;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen
{
    [PackageAttributes.SceneResource("builtin/bingo/round_summary", "round_summary@.object")]
    internal class RoundSummaryView : UiControl, IRoundSummaryView
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(RoundSummaryView), LogCategory.Bingo, null);

        /// <summary>
        /// Child of _shadow_placeholder whose Fade value is tweened by ShowAsync (0 to 1) and
        /// HideAsync (1 to 0).
        /// </summary>
        private readonly FadeNode _fadeNode;

        /// <summary>
        /// Maps a reward type to the placeholder node that hosts its component. Only Level has an
        /// entry, and SetRewardComponent indexes this map only for Level.
        /// </summary>
        private readonly Dictionary<RewardType, ContainerNode> _rewardsComponentsPlaceholdersMap;
        /// <summary>
        /// Holds one registered reward component per RewardType, keyed by the type that
        /// GetComponentRewardType derives from its interfaces.
        /// </summary>
        private readonly Dictionary<RewardType, IRewardRoundResultViewComponent> _rewardsComponents;
        /// <summary>
        /// Every component that SetComponent accepted, in the order it was registered.
        /// GetComponent&lt;T&gt; searches this list first.
        /// </summary>
        private readonly List<IRoundResultViewComponent> _components;

        /// <summary>
        /// Stays SingleOrOff until InitializeFastForward sets it. Only Toggle makes the button
        /// reusable.
        /// </summary>
        private FastForwardButtonType _buttonType = FastForwardButtonType.SingleOrOff;
        private bool _isFastForwardTurnedOn;

        /// <summary>
        /// Set when a stars-progress component is registered. OnDispose detaches it from
        /// _stars_indicator_ph.
        /// </summary>
        private IStarsProgressRoundResultViewComponent _starsProgressComponent;

        /// <summary>
        /// Points at either _btn_1 or _btn_2, chosen by InitializeFastForward. Null until that
        /// call, so the click handler and SetFastForwardButtonState need it to run first.
        /// </summary>
        private ButtonNode _fastForwardButton;

        private ControlNode _round_summary_content;
        private ContainerNode _shadow_placeholder;
        private BitmapTextNode _new_round_start_text;
        private ContainerNode _wheel_progress_ph;
        private ControlNode _fast_forward;
        private ControlNode _collections_position;
        private ContainerNode _stars_indicator_ph;
        private RenderStatesNode _components_ph;
        private ContainerNode _level_progress_ph;
        private ContainerNode _win_anim_ph;
        private ContainerNode _card_placeholder_size;
        private ControlNode _start_ph_anim;
        private ContainerNode _start_placeholder;
        private ContainerNode _anounce_placeholder;
        private ControlNode _next_city_btns;
        private ButtonNode _btn_1;
        private ButtonNode _btn_2;
        private ControlNode _frame_state;
        private LinearLayoutGroupNode _components_layout;
        private ContainerNode _item_ph;
        private ButtonNode _stay;
        private ButtonNode _next_city;
        private ContainerNode _border_size;
        private ContainerNode _cards_ph;
        private MultilineBitmapTextNode _tf_collection_city_name;
        private ControlNode _complete_collection_text_states;
        private ContainerNode _tiers_ph;
        private ContainerNode _puzzle_counter_ph;
        private SoundNode _btn_1_mc_sfxButtonSound;
        private SoundNode _btn_2_mc_sfxButtonSound;
        private BitmapTextNode _tf_collection_reward;

        /// <summary>
        /// The body reads _shadow_placeholder, _level_progress_ph, _new_round_start_text and both
        /// buttons, so InitializeComponents must fill those fields before this body runs.
        /// </summary>
        public RoundSummaryView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            // Created with 0 as its second argument, the same value ShowAsync fades in from.
            _fadeNode = new FadeNode(rootNode.Game, 0);
            _shadow_placeholder.AddChild(_fadeNode);
            _rewardsComponents = new Dictionary<RewardType, IRewardRoundResultViewComponent>();
            _components = new List<IRoundResultViewComponent>();
            _rewardsComponentsPlaceholdersMap = new Dictionary<RewardType, ContainerNode>
            {
                {RewardType.Level, _level_progress_ph}
            };

            // Clears the countdown text so nothing shows until SetRoundTime gets a non-zero value.
            _new_round_start_text.SetText(string.Empty);
            
            // Both buttons share one handler. Only the one chosen by InitializeFastForward is made
            // visible through the _fast_forward state.
            _btn_1.Clicked += OnFastForwardButtonClicked;
            _btn_2.Clicked += OnFastForwardButtonClicked;
        }

        /// <summary>
        /// The empty default handlers on both events let them be invoked without a null check.
        /// </summary>
        public event Action<BB.Features.City.Models.CityTier> LevelChanged = (a) => { };

        /// <summary>
        /// Carries the new on/off value after each click.
        /// </summary>
        public event Action<bool> FastButtonClicked = (a) => { };

        private bool IsFastForwardButtonToggleable => _buttonType == FastForwardButtonType.Toggle;
        
        /// <summary>
        /// Size of the bounding rect of the cards placeholder inside the frame state node.
        /// </summary>
        public Size CollectionsPlaceholderSize => _cards_ph.BoundingRect.Size();

        public ICollectionsTableRoundResultViewComponent CollectionsTableComponent { get; private set; }
        
        public IWheelProgressRoundSummaryComponent WheelProgressComponent { get; private set; }

        public IRoundSummaryStateView CurrentStateView { get; private set; }
        
        public ControlNode AnnounceRewardAnimationObject => _start_ph_anim;

        /// <summary>
        /// Routes each component through SetComponentInternal. Components of an unsupported kind
        /// are logged and skipped, not thrown.
        /// </summary>
        public void SetComponents(IEnumerable<IRoundResultViewComponent> components)
        {
            foreach (var component in components)
                SetComponentInternal(component);
        }

        /// <summary>
        /// Looks first in the accepted-components list, then in the reward map's values, and
        /// returns the first instance of T. If neither has one, it logs an error and returns
        /// default(T).
        /// </summary>
        public T GetComponent<T>() where T : IRoundResultViewComponent
        {
            T component = _components.OfType<T>().FirstOrDefault();
            if (component == null)
                component = _rewardsComponents.Values.OfType<T>().FirstOrDefault();
            
            if (component == null)
                Log.Error("Try get missing element: T!");

            return component;
        }

        /// <summary>
        /// Passing a RewardType argument selects the private generic overload, with T fixed to
        /// IRewardRoundResultViewComponent.
        /// </summary>
        public IRewardRoundResultViewComponent GetComponent(RewardType type) => GetComponent<IRewardRoundResultViewComponent>(type);

        /// <summary>
        /// Chooses the button by mode: Toggle uses _btn_2 and the "btn_2" state of _fast_forward,
        /// every other mode uses _btn_1 and "btn_1". It then shows the initial on or off look.
        /// </summary>
        public void InitializeFastForward(FastForwardButtonType buttonType, bool isTurnedOn)
        {
            _buttonType = buttonType;
            _isFastForwardTurnedOn = isTurnedOn;

            if (IsFastForwardButtonToggleable)
            {
                _fastForwardButton = _btn_2;
                _fast_forward.ToState("btn_2");
            }
            else
            {
                _fastForwardButton = _btn_1;
                _fast_forward.ToState("btn_1");
            }
            
            SetFastForwardButtonState(_isFastForwardTurnedOn);
        }

        /// <summary>
        /// CurrentStateView must be set through AddStateView first, because it is dereferenced
        /// without a check.
        /// </summary>
        public Vector2D GetFlyRewardStartPoint(RewardType type)
        {
            if (!CurrentStateView.TryGetFlyRewardStartPoint(type, out Vector2D point))
            {
                // Used when the state view has no start point for this reward type. The
                // placeholder's world position is taken, not its local one.
                point = _start_placeholder.TransformModel.WorldTransform.Position;
            }

            return point;
        }

        public Vector2D GetRewardAnnouncePoint(RewardType type)
        {
            // Same contract as GetFlyRewardStartPoint, but asks the state view for an announce
            // point.
            if (!CurrentStateView.TryGetFlyRewardAnouncePoint(type, out Vector2D point))
            {
                // Falls back to the announce placeholder's world position.
                point = _anounce_placeholder.TransformModel.WorldTransform.Position;
            }

            return point;
        }
        
        /// <summary>
        /// Delegates entirely to the current state view, which must be non-null.
        /// </summary>
        public bool TryGetCollectionSize(out Size size)
        {
            return CurrentStateView.TryGetCollectionSize(out size);
        }

        /// <summary>
        /// Replaces CurrentStateView and attaches its content under _win_anim_ph. A previously
        /// added view's content stays attached until RemoveStateView is called for it.
        /// </summary>
        public void AddStateView(IRoundSummaryStateView stateView)
        {
            CurrentStateView = stateView;

            _win_anim_ph.AddChild(stateView.Content);
        }

        /// <summary>
        /// Clears CurrentStateView and detaches the given view's content. After this, the point and
        /// size queries need a new AddStateView.
        /// </summary>
        public void RemoveStateView(IRoundSummaryStateView stateView)
        {
            CurrentStateView = null;

            _win_anim_ph.RemoveChild(stateView.Content);
        }

        /// <summary>
        /// The content is hidden before the fade so it never shows over a half-faded shadow. It is
        /// shown again only after the fade has finished.
        /// </summary>
        public async Task ShowAsync()
        {
            Round_summary_content_HideContent();

            // The animator runs on the root node's frame pulse and is disposed once the tween
            // completes.
            using (var animator = new Animator(_rootNode.GetFramePulse()))
            {
                animator.LinearInterpolation(RoundSummaryConstants.FadeInDuration, 0, 1, f => { _fadeNode.Fade = f; });
                await animator.AnimateAsync();
            }
            
            Round_summary_content_ShowContent();
        }

        /// <summary>
        /// Hides the content at once and then fades the shadow out. Nothing re-shows the content,
        /// so the next ShowAsync starts from a hidden state.
        /// </summary>
        public async Task HideAsync()
        {
            Round_summary_content_HideContent();
            
            using (var animator = new Animator(_rootNode.GetFramePulse()))
            {
                animator.LinearInterpolation(RoundSummaryConstants.FadeOutDuration, 1, 0, f => { _fadeNode.Fade = f; });
                await animator.AnimateAsync();
            }
        }

        /// <summary>
        /// Zero clears the text. Any other value, negatives included, is shown as given: 5 becomes
        /// "New round starts in 5 seconds!".
        /// </summary>
        public void SetRoundTime(int timeS)
        {
            _new_round_start_text.SetText(timeS == 0 ? string.Empty : $"New round starts in {timeS} seconds!");
        }

        /// <summary>
        /// Size12 and Size9 get their own frame states. Size6 and Size18 share the 6-item frame.
        /// Any other value leaves the frame state unchanged.
        /// </summary>
        public void ShowFrame(CollectionSize size)
        {
            switch (size)
            {
                case CollectionSize.Size12:
                    Frame_state_12CollItems();
                    break;
                case CollectionSize.Size9:
                    Frame_state_9CollItems();
                    break;
                case CollectionSize.Size6:
                case CollectionSize.Size18:
                    Frame_state_6CollItems();
                    break;
            }
        }
        
        public void HideFrame()
        {
            Frame_state_NoFrame();
        }

        public void SetCityNameInFrame(string cityName)
        {
            _tf_collection_city_name.SetText(cityName);
        }

        /// <summary>
        /// Formats the amount with group separators in the invariant culture, so 1234567 shows as
        /// "1,234,567". It then switches the completion text to its "show" state.
        /// </summary>
        public void SetRewardInFrame(RewardModel creditsReward)
        {
            _tf_collection_reward.SetText(string.Format(CultureInfo.InvariantCulture, "{0:N0}", creditsReward.Amount));
            _complete_collection_text_states.ToState("show");
        }

        /// <summary>
        /// Unlike SetCollectionCardsComponent, this adds no tiers slider. It only stores the panel,
        /// attaches it to the cards placeholder and centres it.
        /// </summary>
        public void SetCollectionPuzzlePanel(ICollectionsTableRoundResultViewComponent collectionPuzzlePanel)
        {
            CollectionsTableComponent = collectionPuzzlePanel;
            _cards_ph.AddChild(collectionPuzzlePanel);
            SetCollectionsTableComponentXPosition();
        }

        public ContainerNode CollectionsContainer => _cards_ph;
        
        public ContainerNode TiersContainer => _tiers_ph;
        
        public ContainerNode PuzzleCounterContainer => _puzzle_counter_ph;

        /// <summary>
        /// Detaches the stars component and the fade node that this class attached, then defers to
        /// the base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _stars_indicator_ph.RemoveChild(_starsProgressComponent as IContentView);
            _shadow_placeholder.RemoveChild(_fadeNode);
            base.OnDispose();
        }

        /// <summary>
        /// Flips the stored flag before updating the look and raising the event, so both see the
        /// new value. In non-toggle mode the button is disabled after its first click, which makes
        /// it one-shot.
        /// </summary>
        private void OnFastForwardButtonClicked()
        {
            _isFastForwardTurnedOn = !_isFastForwardTurnedOn;

            if (!IsFastForwardButtonToggleable)
                _fastForwardButton.Disabled = true;

            SetFastForwardButtonState(_isFastForwardTurnedOn);
            
            FastButtonClicked(_isFastForwardTurnedOn);
        }

        /// <summary>
        /// Tests the interfaces in a fixed order, and the first match wins. A component that
        /// implements several of them, say both coins and credits, is classed as Coins. No match
        /// gives Unknown.
        /// </summary>
        private static RewardType GetComponentRewardType(IRewardRoundResultViewComponent content)
        {
            var result = RewardType.Unknown;

            if (content is ICoinsRoundResultViewComponent)
                result = RewardType.Coins;
            else if (content is ICreditsRoundResultViewComponent)
                result = RewardType.Credits;
            else if (content is IPowerUpRoundResultViewComponent)
                result = RewardType.Powerups;
            else if (content is IRoomPointsViewComponent)
                result = RewardType.RoomPoints;
            else if (content is ILevelProgressRoundResultViewComponent)
                result = RewardType.Level;

            return result;
        }

        /// <summary>
        /// Checks the kinds in this order: reward, collections table, wheel progress, stars
        /// progress. It returns true when the component was placed and false when no kind matched.
        /// </summary>
        private bool SetComponent(IRoundResultViewComponent component)
        {
            if (component is IRewardRoundResultViewComponent rewardRoundResultViewComponent)
            {
                SetRewardComponent(rewardRoundResultViewComponent);
                return true;
            }

            // Reward components are checked first, so a component that is both a reward and a
            // collections table is treated only as a reward.
            if (component is ICollectionsTableRoundResultViewComponent collectionPuzzleRoundResultViewComponent)
            {
                SetCollectionCardsComponent(collectionPuzzleRoundResultViewComponent);
                return true;
            }

            if (component is IWheelProgressRoundSummaryComponent wheelProgressSummaryComponent)
            {
                WheelProgressComponent = wheelProgressSummaryComponent;

                _wheel_progress_ph.AddChild(wheelProgressSummaryComponent);
                return true;
            }

            // A stars component also shifts the collections block down and scales itself to fit
            // _stars_indicator_ph before it is attached.
            _starsProgressComponent = component as IStarsProgressRoundResultViewComponent;
            if (_starsProgressComponent != null)
            {
                Collections_position_ShiftedDown();
                _starsProgressComponent.Scale(_stars_indicator_ph);
                _stars_indicator_ph.AddChild(_starsProgressComponent);
                return true;
            }

            return false;
        }

        /// <summary>
        /// "up1" is the on look and "up" the off look, applied to whichever button
        /// InitializeFastForward chose.
        /// </summary>
        private void SetFastForwardButtonState(bool state)
        {
            _fastForwardButton.ToState(state ? "up1" : "up");
        }

        /// <summary>
        /// A missing key is logged before the lookup. The result is cast with as, so a component
        /// that is not a T comes back null.
        /// </summary>
        private T GetComponent<T>(RewardType type) where T : class, IRewardRoundResultViewComponent
        {
            if (!_rewardsComponents.ContainsKey(type))
                Log.Error($"Try get missing component for reward: {type}!");

            return _rewardsComponents[type] as T;
        }

        /// <summary>
        /// Only components that SetComponent placed are added to _components, so
        /// GetComponent&lt;T&gt; never finds a rejected one.
        /// </summary>
        private void SetComponentInternal(IRoundResultViewComponent component)
        {
            Log.Info($"Set component {component.GetType().Name}!");
            if (SetComponent(component))
                _components.Add(component);
            else
            {
                string typeName = component.GetType().Name;
                string message = $"Can't be added round summary component with type: {typeName}";
                Log.Warn(message);
            }
        }

        /// <summary>
        /// If the table offers a city-level slider, the slider goes into the tiers placeholder with
        /// scaling. The table itself goes into the cards placeholder and is then centred.
        /// </summary>
        private void SetCollectionCardsComponent(ICollectionsTableRoundResultViewComponent component)
        {
            CollectionsTableComponent = component;
            
            if (component.TryGetCityLevelsSliderBarView(out ICityLevelSliderView cityLevelView))
            {
                _tiers_ph.AddWithScaling(cityLevelView);
            }
            _cards_ph.AddChild(component);
            SetCollectionsTableComponentXPosition();
        }

        /// <summary>
        /// Level goes to its mapped placeholder. Coins, credits, power-ups and room points join the
        /// linear layout, and only when their content is a BoundsLayoutElementNode. Unknown is
        /// attached nowhere but is still recorded.
        /// </summary>
        private void SetRewardComponent(IRewardRoundResultViewComponent component)
        {
            RewardType type = GetComponentRewardType(component);

            switch (type)
            {
                case RewardType.Level:
                {
                    _rewardsComponentsPlaceholdersMap[type].AddChild(component);
                    break;
                }
                case RewardType.Coins: 
                case RewardType.Credits:
                case RewardType.Powerups:
                case RewardType.RoomPoints:
                {
                    if (component.Content is BoundsLayoutElementNode boundsLayoutElementNode)
                    {
                        _components_layout.AddLayoutElementAsChild(boundsLayoutElementNode);
                        // Besides adding the node, this gives the layout ownership of the
                        // component.
                        _components_layout.AddOwnership(component);
                    }
                    break;
                }
                default:
                    break;
            }

            // Each reward type can be registered once, because Dictionary.Add throws
            // ArgumentException on a repeated key.
            _rewardsComponents.Add(type, component);
        }

        /// <summary>
        /// Centres the table horizontally by putting half the leftover width on its left. A
        /// 600-wide placeholder and a 400-wide table give PositionX = (600 - 400) / 2 = 100. A
        /// table wider than the placeholder gets a negative offset.
        /// </summary>
        private void SetCollectionsTableComponentXPosition()
        {
            CollectionsTableComponent.Content.TransformModel.PositionX = (_cards_ph.BoundingRect.Width - CollectionsTableComponent.Content.BoundingRect.Width) / 2;
        }
        /// <summary>
        /// Each helper below sends one named event to a state-machine node. The plain form fires it
        /// with SendEvent and returns, while the _Async form awaits SendEventAsync on the same
        /// node.
        /// </summary>
        private void Round_summary_content_HideContent()
        {
            _round_summary_content.StateMachine.SendEvent("hide_content");
        }

        private async Task Round_summary_content_HideContent_Async()
        {
            await SendEventAsync(_round_summary_content, "hide_content");
        }

        /// <summary>
        /// Paired with the hide event. ShowAsync sends it only after the fade-in completes.
        /// </summary>
        private void Round_summary_content_ShowContent()
        {
            _round_summary_content.StateMachine.SendEvent("show_content");
        }

        private async Task Round_summary_content_ShowContent_Async()
        {
            await SendEventAsync(_round_summary_content, "show_content");
        }

        /// <summary>
        /// This sends an event, whereas InitializeFastForward switches _fast_forward directly with
        /// ToState.
        /// </summary>
        private void Fast_forward_Btn1()
        {
            _fast_forward.StateMachine.SendEvent("btn_1");
        }

        private async Task Fast_forward_Btn1_Async()
        {
            await SendEventAsync(_fast_forward, "btn_1");
        }

        private void Fast_forward_Btn2()
        {
            _fast_forward.StateMachine.SendEvent("btn_2");
        }

        private async Task Fast_forward_Btn2_Async()
        {
            await SendEventAsync(_fast_forward, "btn_2");
        }

        private void Btn_1_Up()
        {
            _btn_1.StateMachine.SendEvent("up");
        }

        private async Task Btn_1_Up_Async()
        {
            await SendEventAsync(_btn_1, "up");
        }

        private void Btn_1_Up1()
        {
            _btn_1.StateMachine.SendEvent("up1");
        }

        private async Task Btn_1_Up1_Async()
        {
            await SendEventAsync(_btn_1, "up1");
        }

        private void Btn_2_Up()
        {
            _btn_2.StateMachine.SendEvent("up");
        }

        private async Task Btn_2_Up_Async()
        {
            await SendEventAsync(_btn_2, "up");
        }

        private void Btn_2_Up1()
        {
            _btn_2.StateMachine.SendEvent("up1");
        }

        private async Task Btn_2_Up1_Async()
        {
            await SendEventAsync(_btn_2, "up1");
        }

        private void Collections_position_Default()
        {
            _collections_position.StateMachine.SendEvent("default");
        }

        private async Task Collections_position_Default_Async()
        {
            await SendEventAsync(_collections_position, "default");
        }

        /// <summary>
        /// SetComponent sends this when a stars component is registered, making room for the stars
        /// indicator.
        /// </summary>
        private void Collections_position_ShiftedDown()
        {
            _collections_position.StateMachine.SendEvent("shifted_down");
        }

        private async Task Collections_position_ShiftedDown_Async()
        {
            await SendEventAsync(_collections_position, "shifted_down");
        }

        /// <summary>
        /// ShowFrame uses this state for both Size6 and Size18.
        /// </summary>
        private void Frame_state_6CollItems()
        {
            _frame_state.StateMachine.SendEvent("6_coll_items");
        }

        private async Task Frame_state_6CollItems_Async()
        {
            await SendEventAsync(_frame_state, "6_coll_items");
        }

        private void Frame_state_9CollItems()
        {
            _frame_state.StateMachine.SendEvent("9_coll_items");
        }

        private async Task Frame_state_9CollItems_Async()
        {
            await SendEventAsync(_frame_state, "9_coll_items");
        }

        private void Frame_state_12CollItems()
        {
            _frame_state.StateMachine.SendEvent("12_coll_items");
        }

        private async Task Frame_state_12CollItems_Async()
        {
            await SendEventAsync(_frame_state, "12_coll_items");
        }

        /// <summary>
        /// HideFrame sends this to remove the collection frame.
        /// </summary>
        private void Frame_state_NoFrame()
        {
            _frame_state.StateMachine.SendEvent("no_frame");
        }

        private async Task Frame_state_NoFrame_Async()
        {
            await SendEventAsync(_frame_state, "no_frame");
        }

        private void Complete_collection_text_states_Default()
        {
            _complete_collection_text_states.StateMachine.SendEvent("default");
        }

        private async Task Complete_collection_text_states_Default_Async()
        {
            await SendEventAsync(_complete_collection_text_states, "default");
        }

        /// <summary>
        /// SetRewardInFrame reaches the same "show" state directly through ToState.
        /// </summary>
        private void Complete_collection_text_states_Show()
        {
            _complete_collection_text_states.StateMachine.SendEvent("show");
        }

        private async Task Complete_collection_text_states_Show_Async()
        {
            await SendEventAsync(_complete_collection_text_states, "show");
        }

        private void Start_ph_anim_Default()
        {
            _start_ph_anim.StateMachine.SendEvent("default");
        }

        private async Task Start_ph_anim_Default_Async()
        {
            await SendEventAsync(_start_ph_anim, "default");
        }

        private void Start_ph_anim_Show()
        {
            _start_ph_anim.StateMachine.SendEvent("show");
        }

        private async Task Start_ph_anim_Show_Async()
        {
            await SendEventAsync(_start_ph_anim, "show");
        }

        private void Start_ph_anim_Hide()
        {
            _start_ph_anim.StateMachine.SendEvent("hide");
        }

        private async Task Start_ph_anim_Hide_Async()
        {
            await SendEventAsync(_start_ph_anim, "hide");
        }

        private void Start_ph_anim_Static()
        {
            _start_ph_anim.StateMachine.SendEvent("static");
        }

        private async Task Start_ph_anim_Static_Async()
        {
            await SendEventAsync(_start_ph_anim, "static");
        }

        private void Next_city_btns_Empty()
        {
            _next_city_btns.StateMachine.SendEvent("empty");
        }

        private async Task Next_city_btns_Empty_Async()
        {
            await SendEventAsync(_next_city_btns, "empty");
        }

        private void Next_city_btns_Show()
        {
            _next_city_btns.StateMachine.SendEvent("show");
        }

        private async Task Next_city_btns_Show_Async()
        {
            await SendEventAsync(_next_city_btns, "show");
        }

        private void Stay_Up()
        {
            _stay.StateMachine.SendEvent("up");
        }

        private async Task Stay_Up_Async()
        {
            await SendEventAsync(_stay, "up");
        }

        private void Next_city_Up()
        {
            _next_city.StateMachine.SendEvent("up");
        }

        private async Task Next_city_Up_Async()
        {
            await SendEventAsync(_next_city, "up");
        }

        /// <summary>
        /// Looks up every named node by id. Each child is searched under a parent found earlier
        /// (the buttons under _fast_forward, the frame nodes under _frame_state), so the lookups
        /// must run in this order. base.InitializeComponents runs only after all fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _round_summary_content = _rootNode.FindById<ControlNode>("round_summary_content");
            _shadow_placeholder = _round_summary_content.FindById<ContainerNode>("shadow_placeholder");
            _new_round_start_text = _round_summary_content.FindById<BitmapTextNode>("new_round_start_text");
            _wheel_progress_ph = _round_summary_content.FindById<ContainerNode>("wheel_progress_ph");
            _fast_forward = _round_summary_content.FindById<ControlNode>("fast_forward");
            _collections_position = _round_summary_content.FindById<ControlNode>("collections_position");
            _stars_indicator_ph = _round_summary_content.FindById<ContainerNode>("stars_indicator_ph");
            _components_ph = _round_summary_content.FindById<RenderStatesNode>("components_ph");
            _level_progress_ph = _round_summary_content.FindById<ContainerNode>("level_progress_ph");
            _win_anim_ph = _round_summary_content.FindById<ContainerNode>("win_anim_ph");
            _card_placeholder_size = _round_summary_content.FindById<ContainerNode>("card_placeholder_size");
            _start_ph_anim = _round_summary_content.FindById<ControlNode>("start_ph_anim");
            _start_placeholder = _round_summary_content.FindById<ContainerNode>("start_placeholder");
            _anounce_placeholder = _round_summary_content.FindById<ContainerNode>("anounce_placeholder");
            _next_city_btns = _round_summary_content.FindById<ControlNode>("next_city_btns");
            _btn_1 = _fast_forward.FindById<ButtonNode>("btn_1");
            _btn_2 = _fast_forward.FindById<ButtonNode>("btn_2");
            _frame_state = _collections_position.FindById<ControlNode>("frame_state");
            _components_layout = _components_ph.FindById<LinearLayoutGroupNode>("components_layout");
            _item_ph = _start_ph_anim.FindById<ContainerNode>("item_ph");
            _stay = _next_city_btns.FindById<ButtonNode>("stay");
            _next_city = _next_city_btns.FindById<ButtonNode>("next_city");
            _border_size = _frame_state.FindById<ContainerNode>("border_size");
            _cards_ph = _frame_state.FindById<ContainerNode>("cards_ph");
            _tf_collection_city_name = _frame_state.FindById<MultilineBitmapTextNode>("tf_collection_city_name");
            _complete_collection_text_states = _frame_state.FindById<ControlNode>("complete_collection_text_states");
            _tiers_ph = _frame_state.FindById<ContainerNode>("tiers_ph");
            _puzzle_counter_ph = _frame_state.FindById<ContainerNode>("puzzle_counter_ph");
            // Both buttons contain a sound node with the same id, so each lookup is scoped to its
            // own button.
            _btn_1_mc_sfxButtonSound = _btn_1.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_2_mc_sfxButtonSound = _btn_2.FindById<SoundNode>("mc_sfxButtonSound");
            _tf_collection_reward = _complete_collection_text_states.FindById<BitmapTextNode>("tf_collection_reward");
            base.InitializeComponents();
        }
    }
}
