/*
 * Renders the tournament balance tab popup from a scene resource, binds named scene nodes to
 * fields and re-raises button clicks as events. Callers pass view factories that fill placeholders
 * with backgrounds, buttons, a logo, item icons and particles, then set item point values,
 * description text and a timer. SetTimerBackgroundViewFactory must run before SetTimer, because
 * SetTimer invokes the stored factory. The view hands itself to a CountdownBehavior built on the
 * frame pulse, and OnStarted, OnUpdated and OnEnded react to the countdown by switching the
 * timer_states state machine and refreshing the countdown text. Private helpers send named events
 * to each node's state machine, either directly or as awaitable tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.CustomGlyph;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.RewardGlyphText;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Content.Unspecified;
using Monosyne.Components;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;
using PackageAttributes;

namespace BB.Features.PlayerTournament.Tabs.Balance.Views
{
    [SceneResource("external/features/tournament/popups", "balance.object")]
    internal class BalanceTabView 
        : UiControl,
          IBalanceTabView
    {
        #region [Fields: Private]

        /// <summary>
        /// Draws reward glyphs for the description text. The constructor adds it as a sibling of
        /// _description_txt and OnDispose removes it again.
        /// </summary>
        private readonly CustomGlyphTextBlockRendererNode _rewardGlyphTextRendererNode;
        /// <summary>
        /// SetTimer starts this with the target time, and this view is passed in as the object it
        /// reports to.
        /// </summary>
        private readonly CountdownBehavior _countdownBehavior;
        /// <summary>
        /// Stored by SetTimerBackgroundViewFactory and invoked only in SetTimer. Until it is set it
        /// is null, so calling SetTimer first throws NullReferenceException.
        /// </summary>
        private Func<TournamentTimerType, IContentView> _timerViewFactory;
        /// <summary>
        /// Records the timer kind from SetTimer, so OnStarted and OnEnded can choose the matching
        /// timer_states event.
        /// </summary>
        private TournamentTimerType _timerType;

        #endregion

        #region [Fields: Renderables]
        
        /// <summary>
        /// InitializeComponents binds each of these from the scene node of the same id.
        /// </summary>
        private ControlNode _back;
        private ControlNode _plate_back;
        private ControlNode _star_anim;
        private ControlNode _itemAnim;
        private ControlNode _anim_logo;
        private ControlNode _timer_states;
        private TtfTextNode _header;
        private ControlNode _values;
        private ButtonNode _close_btn;
        private ButtonNode _info_btn;
        private ControlNode _ok_btn_anim;
        private ControlNode _events;
        private MultilineTtfTextNode2 _description_txt;
        private ContainerNode _logo_ph;
        private ContainerNode _bg_placeholder;
        private TtfTextNode _timer_txt;
        private TtfTextNode _expired_txt;
        private TtfTextNode _last_to_join_txt;
        private TtfTextNode _point_name;
        private TtfTextNode _multiplayer2;
        private BoundsLayoutElementNode _item_value_ph2;
        private TtfTextNode _multiplayer1;
        private BoundsLayoutElementNode _item_value_ph1;
        private TtfTextNode _multiplayer;
        private BoundsLayoutElementNode _item_value_ph;
        private ColorCorrectionNode _close_btn_ph;
        private ColorCorrectionNode _btn_info_ph;
        private ButtonNode _ok_btn;
        /// <summary>
        /// Holds every item_ph node under _star_anim, and SetParticleViewFactory fills each of
        /// them.
        /// </summary>
        private IReadOnlyCollection<ContainerNode> _star_anim_item_ph;
        private ContainerNode _ph2;
        private ContainerNode _ph1;
        private ContainerNode _ph;
        private ColorCorrectionNode _btn_ph;

        #endregion

        #region [Events: Abstraction - BalanceTabView]

        /// <summary>
        /// Empty default handlers let the click lambdas raise these events with no subscribers
        /// without throwing NullReferenceException.
        /// </summary>
        public event Action InfoClicked = () => { };
        public event Action CloseClicked = () => { };
        public event Action OkClicked = () => { };

        #endregion

        #region [Constructors: Public - BalanceTabView]

        /// <summary>
        /// The click subscriptions below read button fields that only InitializeComponents assigns,
        /// so they rely on the base constructor having bound them.
        /// </summary>
        public BalanceTabView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            ITournamentRewardGlyphViewProvider tournamentRewardGlyphViewProvider)
            : base(rootNode, contentManager)
        {
            #region [Constructors: Actions: Event subscription]

            // Each lambda re-raises the view's own event, so subscribers attach to the view rather
            // than to scene nodes.
            _info_btn.Clicked += () => InfoClicked();
            _close_btn.Clicked += () => CloseClicked();
            _ok_btn.Clicked += () => OkClicked();

            #endregion

            _rewardGlyphTextRendererNode = new CustomGlyphTextBlockRendererNode(_description_txt, tournamentRewardGlyphViewProvider);
            _description_txt.AddSibling(_rewardGlyphTextRendererNode);
            _countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this, 1000);
        }

        #endregion

        #region [Methods: Public - IBalanceTabView]

        /// <summary>
        /// The dictionary must hold Small, Medium and Large. A missing key makes the indexer throw,
        /// which is a KeyNotFoundException for a Dictionary. Small goes to _multiplayer, Medium to
        /// _multiplayer1 and Large to _multiplayer2, matching the icon placeholders ph, ph1 and
        /// ph2. The method returns this so calls can be chained.
        /// </summary>
        public IBalanceTabView WithItemValuePoints(IDictionary<TournamentItemValueType, int> itemValuePoints)
        {
            _multiplayer.SetText(itemValuePoints[TournamentItemValueType.Small].ToCommaSeparatedString());
            _multiplayer1.SetText(itemValuePoints[TournamentItemValueType.Medium].ToCommaSeparatedString());
            _multiplayer2.SetText(itemValuePoints[TournamentItemValueType.Large].ToCommaSeparatedString());

            return this;
        }

        public void HideItemValues()
        {
            // Switches through ToState rather than by sending a state-machine event as Values_None
            // does.
            _values.ToState("none");
        }

        public void SetData(int collectMoreValue)
        {
            // Replaces the whole description text with the formatted number alone.
            _description_txt.SetText(collectMoreValue.ToCommaSeparatedString());
        }

        /// <summary>
        /// _timerType is assigned before Start, so any countdown callback sees the new type. Each
        /// call adds one more background child to _bg_placeholder and calls Start again, and
        /// earlier children stay in place.
        /// </summary>
        public void SetTimer(TournamentTimerType timerType, DateTime time)
        {
            _timerType = timerType;
            _bg_placeholder.AddChild(_timerViewFactory(timerType));
            
            _countdownBehavior.Start(time);
        }

        /// <summary>
        /// Each Set...ViewFactory method except the timer one calls its factory right away. It does
        /// not keep the factory, so later calls add further children.
        /// </summary>
        public void SetInfoButtonViewFactory(Func<IContentView> viewFactory)
        {
            _btn_info_ph.AddChild(viewFactory());
        }

        public void SetCloseButtonViewFactory(Func<IContentView> viewFactory)
        {
            _close_btn_ph.AddChild(viewFactory());
        }

        public void SetTimerBackgroundViewFactory(Func<TournamentTimerType, IContentView> viewFactory)
        {
            _timerViewFactory = viewFactory;
        }

        public void SetPopupBackgroundViewFactory(Func<TournamentPopupType, IContentView> viewFactory)
        {
            // Only the WithAdditional popup background is requested.
            _back.AddChild(viewFactory(TournamentPopupType.WithAdditional));
        }

        public void SetPopupContentBackgroundViewFactory(Func<TournamentPopupContentType, IContentView> viewFactory)
        {
            _plate_back.AddChild(viewFactory(TournamentPopupContentType.BalanceBackground));
        }

        public void SetItemValueViewFactory(Func<TournamentItemValueType, IContentView> viewFactory)
        {
            // The item icons use AddWithScaling, while the other placeholders add their views with
            // AddChild.
            _ph.AddWithScaling(viewFactory(TournamentItemValueType.Small));
            _ph1.AddWithScaling(viewFactory(TournamentItemValueType.Medium));
            _ph2.AddWithScaling(viewFactory(TournamentItemValueType.Large));
        }

        public void SetLogoViewFactory(Func<IContentView> viewFactory)
        {
            _logo_ph.AddChild(viewFactory());
        }

        public void SetCustomButtonViewFactory(Func<TournamentButtonType, IContentView> viewFactory)
        {
            // Only the LetsDoIt button view is requested.
            var buttonView = viewFactory(TournamentButtonType.LetsDoIt);
            // The touch area is copied from the supplied view's content bounds, so the tappable
            // region follows the custom graphic.
            _ok_btn.TouchableArea = buttonView.Content.BoundingRect;
            _btn_ph.AddChild(buttonView);
        }

        public void SetParticleViewFactory(Func<IContentView> viewFactory)
        {
            // The factory is called once per placeholder, so no view is shared unless the factory
            // returns the same object. An empty collection adds nothing.
            foreach (var itemPh in _star_anim_item_ph)
            {
                itemPh.AddChild(viewFactory());
            }
        }

        /// <summary>
        /// EndDate selects the timer state and LastTimeToReach selects last_time_to_join. Any other
        /// type leaves timer_states as it is.
        /// </summary>
        public void OnStarted()
        {
            switch (_timerType)
            {
                case TournamentTimerType.EndDate:
                    Timer_states_Timer();
                    break;
                case TournamentTimerType.LastTimeToReach:
                    Timer_states_LastTimeToJoin();
                    break;
            }
        }

        /// <summary>
        /// Both timer texts receive the same formatted string whatever _timerType is.
        /// </summary>
        public void OnUpdated(TimeSpan endsIn)
        {
            var text = TimeFormatter.ToMajorAndMinorDescriptionString(endsIn);
            _timer_txt.SetText(text);
            _last_to_join_txt.SetText(text);
        }

        /// <summary>
        /// Only an EndDate countdown moves to expired. A LastTimeToReach countdown keeps its
        /// current state and last text.
        /// </summary>
        public void OnEnded()
        {
            if (_timerType == TournamentTimerType.EndDate)
            {
                Timer_states_Expired();
            }
        }

        #endregion

        protected override void OnDispose()
        {
            // Detaches the glyph renderer added in the constructor before base disposal runs.
            _description_txt.RemoveSibling(_rewardGlyphTextRendererNode);
            base.OnDispose();
        }

        #region [Methods: Triggering - Star_anim StateMachine]

        /// <summary>
        /// Each trigger comes in a pair: the plain form sends the event and returns, and the _Async
        /// form returns the task from SendEventAsync so callers can await it.
        /// </summary>
        private void Star_anim_Default()
        {
            _star_anim.StateMachine.SendEvent("default");
        }

        private Task Star_anim_Default_Async()
        {
            return SendEventAsync(_star_anim, "default");
        }

        private void Star_anim_Start()
        {
            _star_anim.StateMachine.SendEvent("start");
        }

        private Task Star_anim_Start_Async()
        {
            return SendEventAsync(_star_anim, "start");
        }

        private void Star_anim_Loop()
        {
            _star_anim.StateMachine.SendEvent("loop");
        }

        private Task Star_anim_Loop_Async()
        {
            return SendEventAsync(_star_anim, "loop");
        }



        #endregion

        #region [Methods: Triggering - ItemAnim StateMachine]

        private void ItemAnim_Static()
        {
            _itemAnim.StateMachine.SendEvent("static");
        }

        private Task ItemAnim_Static_Async()
        {
            return SendEventAsync(_itemAnim, "static");
        }

        private void ItemAnim_Anim()
        {
            _itemAnim.StateMachine.SendEvent("anim");
        }

        private Task ItemAnim_Anim_Async()
        {
            return SendEventAsync(_itemAnim, "anim");
        }



        #endregion

        #region [Methods: Triggering - Anim_logo StateMachine]

        private void Anim_logo_Default()
        {
            _anim_logo.StateMachine.SendEvent("default");
        }

        private Task Anim_logo_Default_Async()
        {
            return SendEventAsync(_anim_logo, "default");
        }

        private void Anim_logo_Anim()
        {
            _anim_logo.StateMachine.SendEvent("anim");
        }

        private Task Anim_logo_Anim_Async()
        {
            return SendEventAsync(_anim_logo, "anim");
        }



        #endregion

        #region [Methods: Triggering - Timer_states StateMachine]

        private void Timer_states_Default()
        {
            _timer_states.StateMachine.SendEvent("default");
        }

        private Task Timer_states_Default_Async()
        {
            return SendEventAsync(_timer_states, "default");
        }

        /// <summary>
        /// OnStarted calls this for EndDate timers.
        /// </summary>
        private void Timer_states_Timer()
        {
            _timer_states.StateMachine.SendEvent("timer");
        }

        private Task Timer_states_Timer_Async()
        {
            return SendEventAsync(_timer_states, "timer");
        }

        /// <summary>
        /// OnEnded calls this when an EndDate countdown finishes.
        /// </summary>
        private void Timer_states_Expired()
        {
            _timer_states.StateMachine.SendEvent("expired");
        }

        private Task Timer_states_Expired_Async()
        {
            return SendEventAsync(_timer_states, "expired");
        }

        /// <summary>
        /// OnStarted calls this for LastTimeToReach timers. The event name is last_time_to_join.
        /// </summary>
        private void Timer_states_LastTimeToJoin()
        {
            _timer_states.StateMachine.SendEvent("last_time_to_join");
        }

        private Task Timer_states_LastTimeToJoin_Async()
        {
            return SendEventAsync(_timer_states, "last_time_to_join");
        }



        #endregion

        #region [Methods: Triggering - Values StateMachine]

        private void Values_Default()
        {
            _values.StateMachine.SendEvent("default");
        }

        private Task Values_Default_Async()
        {
            return SendEventAsync(_values, "default");
        }

        /// <summary>
        /// The event-based counterpart of the ToState call in HideItemValues.
        /// </summary>
        private void Values_None()
        {
            _values.StateMachine.SendEvent("none");
        }

        private Task Values_None_Async()
        {
            return SendEventAsync(_values, "none");
        }



        #endregion

        #region [Methods: Triggering - Close_btn StateMachine]

        private void Close_btn_Up()
        {
            _close_btn.StateMachine.SendEvent("up");
        }

        private Task Close_btn_Up_Async()
        {
            return SendEventAsync(_close_btn, "up");
        }



        #endregion

        #region [Methods: Triggering - Info_btn StateMachine]

        private void Info_btn_Up()
        {
            _info_btn.StateMachine.SendEvent("up");
        }

        private Task Info_btn_Up_Async()
        {
            return SendEventAsync(_info_btn, "up");
        }



        #endregion

        #region [Methods: Triggering - Ok_btn_anim StateMachine]

        private void Ok_btn_anim_Static()
        {
            _ok_btn_anim.StateMachine.SendEvent("static");
        }

        private Task Ok_btn_anim_Static_Async()
        {
            return SendEventAsync(_ok_btn_anim, "static");
        }

        private void Ok_btn_anim_Anim()
        {
            _ok_btn_anim.StateMachine.SendEvent("anim");
        }

        private Task Ok_btn_anim_Anim_Async()
        {
            return SendEventAsync(_ok_btn_anim, "anim");
        }



        #endregion

        #region [Methods: Triggering - Ok_btn StateMachine]

        private void Ok_btn_Up()
        {
            _ok_btn.StateMachine.SendEvent("up");
        }

        private Task Ok_btn_Up_Async()
        {
            return SendEventAsync(_ok_btn, "up");
        }



        #endregion

        /// <summary>
        /// Child lookups are scoped to parent nodes found earlier, so order matters. _itemAnim,
        /// _anim_logo, _timer_states, _values, both buttons and _ok_btn_anim must be bound before
        /// their children are searched. _ok_btn must be bound before _btn_ph, and the item_value_ph
        /// nodes before ph, ph1 and ph2.
        /// </summary>
        protected override void InitializeComponents()
        {
            #region [Search controls components]

            _back = _rootNode.FindById<ControlNode>("back");
            _plate_back = _rootNode.FindById<ControlNode>("plate_back");
            _star_anim = _rootNode.FindById<ControlNode>("star_anim");
            _itemAnim = _rootNode.FindById<ControlNode>("itemAnim");
            _anim_logo = _rootNode.FindById<ControlNode>("anim_logo");
            _timer_states = _rootNode.FindById<ControlNode>("timer_states");
            _header = _rootNode.FindById<TtfTextNode>("header");
            _values = _rootNode.FindById<ControlNode>("values");
            _close_btn = _rootNode.FindById<ButtonNode>("close_btn");
            _info_btn = _rootNode.FindById<ButtonNode>("info_btn");
            _ok_btn_anim = _rootNode.FindById<ControlNode>("ok_btn_anim");
            _events = _rootNode.FindById<ControlNode>("events");
            // The search is limited to _itemAnim's subtree, so the description node must sit under
            // itemAnim in the scene.
            _description_txt = _itemAnim.FindById<MultilineTtfTextNode2>("description_txt");
            _logo_ph = _anim_logo.FindById<ContainerNode>("logo_ph");
            _bg_placeholder = _timer_states.FindById<ContainerNode>("bg_placeholder");
            _timer_txt = _timer_states.FindById<TtfTextNode>("timer_txt");
            _expired_txt = _timer_states.FindById<TtfTextNode>("expired_txt");
            _last_to_join_txt = _timer_states.FindById<TtfTextNode>("last_to_join_txt");
            _point_name = _values.FindById<TtfTextNode>("point_name");
            _multiplayer2 = _values.FindById<TtfTextNode>("multiplayer2");
            _item_value_ph2 = _values.FindById<BoundsLayoutElementNode>("item_value_ph2");
            _multiplayer1 = _values.FindById<TtfTextNode>("multiplayer1");
            _item_value_ph1 = _values.FindById<BoundsLayoutElementNode>("item_value_ph1");
            _multiplayer = _values.FindById<TtfTextNode>("multiplayer");
            _item_value_ph = _values.FindById<BoundsLayoutElementNode>("item_value_ph");
            // The close and info icon placeholders are searched inside their buttons, so the
            // factory views added there become part of each button.
            _close_btn_ph = _close_btn.FindById<ColorCorrectionNode>("close_btn_ph");
            _btn_info_ph = _info_btn.FindById<ColorCorrectionNode>("btn_info_ph");
            // The OK button is nested inside _ok_btn_anim, which is why it is found after that
            // node.
            _ok_btn = _ok_btn_anim.FindById<ButtonNode>("ok_btn");
            // FindAllById gathers every item_ph under _star_anim, not just the first.
            _star_anim_item_ph = _star_anim.FindAllById<ContainerNode>("item_ph");
            // Each ph node is searched inside the layout element bound a few lines above.
            _ph2 = _item_value_ph2.FindById<ContainerNode>("ph2");
            _ph1 = _item_value_ph1.FindById<ContainerNode>("ph1");
            _ph = _item_value_ph.FindById<ContainerNode>("ph");
            _btn_ph = _ok_btn.FindById<ColorCorrectionNode>("btn_ph");

            #endregion

            // Base initialization runs last, after every field here is assigned.
            base.InitializeComponents();
        }
    }
}
