/*
 * Drives the tournament "won" popup, a scene-backed control that fills its placeholders from
 * factories and plays the reward flight when the prize is collected. InitializeComponents resolves
 * the named nodes, the constructor wires the collect button, and the Set*Factory methods then
 * insert the supplied views into those nodes. The sounds view and the place factory are shared
 * state: PlayWinAnimationAsync and the collect handler need the sounds view, and SetPlace needs
 * the place factory, so those setters must run first. The win animation staggers each reward's
 * flight to a target node and then calls back the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.PlayerTournament.Tabs.Won.Views
{
    /// <summary>
    /// Binds this control to its scene object, so every node looked up in InitializeComponents must
    /// exist under that resource.
    /// </summary>
    [SceneResource("external/features/tournament/popups", "won.object")]
    internal class WonTabView : UiControl, IWonTabView
    {
        /// <summary>
        /// Length of each reward's move-and-scale flight, in milliseconds.
        /// </summary>
        private const int FlyRewardAnimationDurationMs = 350;
        /// <summary>
        /// Stagger step: reward i starts its flight i times this value after the animation begins,
        /// so with three rewards the flights start at 0, 100 and 200 ms.
        /// </summary>
        private const int TimeBetweenRewardFlyOutMs = 100;
        /// <summary>
        /// Pause after the arrival callback before the animation task completes.
        /// </summary>
        private const int HideFlyAnimationDelayMs = 1000;

        /// <summary>
        /// Set by SetUserPlaceViewFactory and used by each SetPlace call to build the place view
        /// for a given place number.
        /// </summary>
        private Func<int, IContentView> _userPlaceViewFactory;
        /// <summary>
        /// The place view currently shown in _place_container, replaced on each SetPlace call.
        /// </summary>
        private IContentView _userPlaceView;
        private ITournamentSoundsView _soundsView;

        private ControlNode _back;
        private ControlNode _plate_back;
        private ControlNode _anim_logo;
        private ControlNode _user_avatar;
        private BoundsLayoutElementNode _reward_cont;
        private TtfTextNode _collect;
        private CheckBoxNode _cb_share;
        private ButtonNode _collect_btn;
        private ControlNode _star_anim;
        private ControlNode _particle1;
        private ContainerNode _logo_ph;
        private ContainerNode _user_avatar_ph;
        private ColorCorrectionNode _place_container;
        private ControlNode _rewards_states;
        private ContainerNode _cb_mark_up;
        private TtfTextNode _share_txt;
        private ContainerNode _cb_mark_down;
        private ColorCorrectionNode _btn_ph;
        private IReadOnlyCollection<RenderStatesNode> _star_anim_item_ph;
        private TtfTextNode _reward_text_tf_2;
        private ControlNode _reward_states_3;
        private ControlNode _plus_1;
        private TtfTextNode _reward_text_tf_1;
        private ControlNode _reward_states_2;
        private ControlNode _plus_0;
        private BitmapTextNode _reward_text_tf_0;
        private ControlNode _reward_states;
        private ContainerNode _reward_ph_2;
        private ContainerNode _reward_ph_1;
        private ContainerNode _reward_ph_0;
        private ContainerNode _reward_states_3_reward_placeholder;
        private ContainerNode _reward_states_2_reward_placeholder;
        private ContainerNode _reward_states_reward_placeholder;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody subscribed.
        /// </summary>
        public event Action CollectClicked = () => { };
        public event Action CloseClicked = () => { };

        public WonTabView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
           // _collect_btn is read here, so InitializeComponents must already have assigned it
           // before this body runs. The external CollectClicked is subscribed before the local
           // handler that dims the button and plays the collect sound.
           _collect_btn.Clicked += () => CollectClicked();
           _collect_btn.Clicked += OnCollectClicked;
           // Wraps the "reward_cont" node found from the root, so rewards shown through
           // RewardsComponent land in the same container the reward state nodes below live in.
           RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("reward_cont");
        }

        /// <summary>
        /// Reads the checkbox state at the moment of the call rather than a cached value.
        /// </summary>
        public bool IsShareCheckBoxChecked => _cb_share.Checked;
        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Needs SetUserPlaceViewFactory to have been called first, since the factory is invoked
        /// without a check.
        /// </summary>
        public void SetPlace(int place)
        {
            // The old place view is disposed rather than just detached, so each call leaves only
            // the newly built view inside the container.
            _place_container.RemoveChild(_userPlaceView, ComponentRemoveMode.Dispose);
            _userPlaceView = _userPlaceViewFactory(place);
            _place_container.AddChild(_userPlaceView);
        }

        public async Task PlayWinAnimationAsync(IContentView[] rewardViews,
            AbstractNode target,
            ContainerNode flyCanvas,
            Action onRewardsArrivedAction,
            CancellationToken token)
        {
            // Builds one action sequence per reward; they are all run side by side below, with the
            // stagger coming from the delay inside each sequence.
            var rewardsFlyActions = new List<AbstractAction>(rewardViews.Length);
            for (var i = 0; i < rewardViews.Length; ++i)
            {
                var rewardView = rewardViews[i];
                // Sizes the reward to the reward placeholder first, so the scale computed next is
                // based on that placeholder-sized content.
                rewardView.Scale(_reward_states_reward_placeholder, StretchMode.None, StretchDirection.Avr);
                // Puts the flying reward above every other node on the fly canvas.
                rewardView.Content.DrawOrder = int.MaxValue;
                // Uniform scale that fits the reward's current bounds into the target's bounds;
                // the flight ends at this scale, so the reward shrinks or grows to the target's
                // size as it arrives.
                var fromRewardsScale = Stretch.CalculateScale(StretchMode.Uniform,
                    StretchDirection.Min,
                    target.BoundingRect.Size(),
                    rewardView.Content.BoundingRect.Size());
                // Per reward: send "anim" to the first reward state node, wait 100·i ms, attach to
                // the fly canvas, move and scale together for 350 ms, then detach. For i = 2 the
                // flight starts at 200 ms and lands at 550 ms. The detach uses Leak, so the reward
                // view is removed without being disposed and stays with the caller.
                rewardsFlyActions.Add(new Sequence(
                    new FuncIntervalAction(Reward_states_Anim),
                    new EmptyIntervalAction(TimeBetweenRewardFlyOutMs * i),
                    new FuncIntervalAction(()=> flyCanvas.AddChild(rewardView)),
                    new Parallel(new [] {
                        rewardView.Content.GetMoveAction(target, FlyRewardAnimationDurationMs, _reward_states_reward_placeholder),
                        rewardView.Content.GetScaleAction(fromRewardsScale, FlyRewardAnimationDurationMs)}),
                    new FuncIntervalAction(() => flyCanvas.RemoveChild(rewardView, ComponentRemoveMode.Leak))));
            }
            // Dims the collect button and plays the flight sound, then waits until every reward
            // has landed before calling onRewardsArrivedAction and holding 1000 ms more. With
            // three rewards the flights finish about 550 ms in, so the whole sequence runs about
            // 1550 ms plus the time of the instant steps. Requires the sounds view to be set.
            var result = new Sequence(
                new FuncIntervalAction(Collect_btn_Dimm),
                new FuncIntervalAction(() => _soundsView.PlaySound("tournament_win_money_flies")),
                new Parallel(rewardsFlyActions),
                new FuncAction(onRewardsArrivedAction),
                new EmptyIntervalAction(HideFlyAnimationDelayMs));
            // Runs on this content's frame pulse, so the timing follows rendered frames, and the
            // token is passed through to the running action.
            await result.StartActionAsync(Content.GetFramePulse(), token);
            // Ends the sequence after it has finished.
            result.End();
        }

        public void SetPopupBackgroundViewFactory(Func<TournamentPopupType, IContentView> viewFactory)
        {
            // Adds the background built for the Simple popup type; each call adds another child
            // and keeps any earlier one.
            _back.AddChild(viewFactory(TournamentPopupType.Simple));
        }

        public void SetPopupContentBackgroundViewFactory(Func<TournamentPopupContentType, IContentView> viewFactory)
        {
            // Adds the high-glow content background behind the plate.
            _plate_back.AddChild(viewFactory(TournamentPopupContentType.HighGlowBackground));
        }

        public void SetUserAvatarViewFactory(Func<Size, IUserAvatarView> userAvatarViewFactory)
        {
            // The avatar is built to the placeholder's current bounds, so the placeholder must
            // already have its laid-out size when this is called.
            var avatarView = userAvatarViewFactory(_user_avatar_ph.BoundingRect.Size());
            _user_avatar_ph.AddChild(avatarView);
        }
        public void SetUserAvatarViewFactory(Func<UserAvatarModel, Size, IUserAvatarView> userAvatarViewFactory)
        {
            
        }

        /// <summary>
        /// Only stores the factory; no place view appears until SetPlace is called.
        /// </summary>
        public void SetUserPlaceViewFactory(Func<int, IContentView> userPlaceViewFactory)
        {
            _userPlaceViewFactory = userPlaceViewFactory;
        }

        public void SetCustomButtonViewFactory(Func<TournamentButtonType, IContentView> viewFactory)
        {
            // Builds the Collect-type button visual and makes the button's touch area match that
            // visual's bounds, so taps register over exactly what is drawn.
            var contentView = viewFactory(TournamentButtonType.Collect);
            _collect_btn.TouchableArea = contentView.Content.BoundingRect;
            _btn_ph.AddChild(contentView);
        }

        public void SetCheckBoxViewFactory(Func<bool, IContentView> viewFactory)
        {
            // false builds the unchecked mark for the up node and true builds the checked mark for
            // the down node; the checkbox state machine decides which one shows.
            _cb_mark_up.AddChild(viewFactory(false));
            _cb_mark_down.AddChild(viewFactory(true));
        }

        public void SetLogoViewFactory(Func<IContentView> viewFactory)
        {
            _logo_ph.AddChild(viewFactory());
        }

        public void SetParticleViewFactory(Func<IContentView> viewFactory)
        {
            // Calls the factory once per "item_ph" node, so each particle slot gets its own view
            // instance.
            foreach (var particlePh in _star_anim_item_ph)
                particlePh.AddChild(viewFactory());
        }

        public void SetSoundsViewFactory(Func<ITournamentSoundsView> viewFactory)
        {
            // AddOwnership ties the sounds view's lifetime to this control. Calling this setter
            // also plays the popup's opening sound right away, so it marks the moment the popup is
            // announced.
            _soundsView = viewFactory();
            AddOwnership(_soundsView);
            _soundsView.PlaySound("tournament_win_pop_up");
        }

        /// <summary>
        /// Second handler on the collect button, run after the external CollectClicked
        /// subscription; it needs the sounds view to be set already.
        /// </summary>
        private void OnCollectClicked()
        {
            Collect_btn_Dimm();
            _soundsView.PlaySound("tournament_win_collect");
        }

        /// <summary>
        /// Adds a freshly built reward view to the container, widening the container horizontally
        /// to fit it, and writes the amount string into the given text node.
        /// </summary>
        private static void SetupRewardAmount(Func<IContentView> rewardFactory, string amount, ContainerNode containerNode, TtfTextNode balanceNode)
        {
            containerNode.AddWithScalingAndExpandContainerHorizontally(rewardFactory());
            balanceNode.SetText(amount);
        }

        /// <summary>
        /// Each helper below sends one named event to a node's state machine; the Async variant
        /// returns SendEventAsync's task for the same event instead of firing and forgetting. Event
        /// names are passed exactly as written, including "statc", and must match the events
        /// defined on the scene's state machines.
        /// </summary>
        private void Anim_logo_Default() => _anim_logo.StateMachine.SendEvent("default");
        private Task Anim_logo_Default_Async() => SendEventAsync(_anim_logo, "default");
        private void Anim_logo_Anim() => _anim_logo.StateMachine.SendEvent("anim");
        private Task Anim_logo_Anim_Async() => SendEventAsync(_anim_logo, "anim");

        private void User_avatar_Default() => _user_avatar.StateMachine.SendEvent("default");
        private Task User_avatar_Default_Async() => SendEventAsync(_user_avatar, "default");
        private void User_avatar_Anim() => _user_avatar.StateMachine.SendEvent("anim");
        private Task User_avatar_Anim_Async() => SendEventAsync(_user_avatar, "anim");

        private void Rewards_states_Count1() => _rewards_states.StateMachine.SendEvent("count_1");
        private Task Rewards_states_Count1_Async() => SendEventAsync(_rewards_states, "count_1");
        private void Rewards_states_Count2() => _rewards_states.StateMachine.SendEvent("count_2");
        private Task Rewards_states_Count2_Async() => SendEventAsync(_rewards_states, "count_2");
        private void Rewards_states_Count3() => _rewards_states.StateMachine.SendEvent("count_3");
        private Task Rewards_states_Count3_Async() => SendEventAsync(_rewards_states, "count_3");

        private void Reward_states_3_Statc() => _reward_states_3.StateMachine.SendEvent("statc");
        private Task Reward_states_3_Statc_Async() => SendEventAsync(_reward_states_3, "statc");
        private void Reward_states_3_Anim() => _reward_states_3.StateMachine.SendEvent("anim");
        private Task Reward_states_3_Anim_Async() => SendEventAsync(_reward_states_3, "anim");

        private void Plus_1_Default() => _plus_1.StateMachine.SendEvent("default");
        private Task Plus_1_Default_Async() => SendEventAsync(_plus_1, "default");
        private void Plus_1_Visible() => _plus_1.StateMachine.SendEvent("visible");
        private Task Plus_1_Visible_Async() => SendEventAsync(_plus_1, "visible");

        private void Reward_states_2_Statc() => _reward_states_2.StateMachine.SendEvent("statc");
        private Task Reward_states_2_Statc_Async() => SendEventAsync(_reward_states_2, "statc");
        private void Reward_states_2_Anim() => _reward_states_2.StateMachine.SendEvent("anim");
        private Task Reward_states_2_Anim_Async() => SendEventAsync(_reward_states_2, "anim");

        private void Plus_0_Default() => _plus_0.StateMachine.SendEvent("default");
        private Task Plus_0_Default_Async() => SendEventAsync(_plus_0, "default");
        private void Plus_0_Visible() => _plus_0.StateMachine.SendEvent("visible");
        private Task Plus_0_Visible_Async() => SendEventAsync(_plus_0, "visible");

        private void Reward_states_Statc() => _reward_states.StateMachine.SendEvent("statc");
        private Task Reward_states_Statc_Async() => SendEventAsync(_reward_states, "statc");
        /// <summary>
        /// Used by PlayWinAnimationAsync at the start of every reward's flight, so with several
        /// rewards this event is sent once per reward.
        /// </summary>
        private void Reward_states_Anim() => _reward_states.StateMachine.SendEvent("anim");
        private Task Reward_states_Anim_Async() => SendEventAsync(_reward_states, "anim");

        private void Cb_share_Up() => _cb_share.StateMachine.SendEvent("up");
        private Task Cb_share_Up_Async() => SendEventAsync(_cb_share, "up");

        private void Collect_btn_Up() => _collect_btn.StateMachine.SendEvent("up");
        private Task Collect_btn_Up_Async() => SendEventAsync(_collect_btn, "up");
        /// <summary>
        /// Used both when collect is clicked and at the start of the win animation.
        /// </summary>
        private void Collect_btn_Dimm() => _collect_btn.StateMachine.SendEvent("dimm");
        private Task Collect_btn_Dimm_Async() => SendEventAsync(_collect_btn, "dimm");

        private void Star_anim_Default() => _star_anim.StateMachine.SendEvent("default");
        private Task Star_anim_Default_Async() => SendEventAsync(_star_anim, "default");
        private void Star_anim_Start() => _star_anim.StateMachine.SendEvent("start");
        private Task Star_anim_Start_Async() => SendEventAsync(_star_anim, "start");
        private void Star_anim_Loop() => _star_anim.StateMachine.SendEvent("loop");
        private Task Star_anim_Loop_Async() => SendEventAsync(_star_anim, "loop");

        private void Particle1_Default() => _particle1.StateMachine.SendEvent("default");
        private Task Particle1_Default_Async() => SendEventAsync(_particle1, "default");
        private void Particle1_Anim() => _particle1.StateMachine.SendEvent("anim");
        private Task Particle1_Anim_Async() => SendEventAsync(_particle1, "anim");

        protected override void InitializeComponents()
        {
            // Top-level nodes are looked up from the root; the nested ones below are searched
            // inside their parent node, so the same id resolves to a different node under each
            // parent.
            _back = _rootNode.FindById<ControlNode>("back");
            _plate_back = _rootNode.FindById<ControlNode>("plate_back");
            _anim_logo = _rootNode.FindById<ControlNode>("anim_logo");
            _user_avatar = _rootNode.FindById<ControlNode>("user_avatar");
            _reward_cont = _rootNode.FindById<BoundsLayoutElementNode>("reward_cont");
            _collect = _rootNode.FindById<TtfTextNode>("collect");
            _cb_share = _rootNode.FindById<CheckBoxNode>("cb_share");
            _collect_btn = _rootNode.FindById<ButtonNode>("collect_btn");
            _star_anim = _rootNode.FindById<ControlNode>("star_anim");
            _particle1 = _rootNode.FindById<ControlNode>("particle1");

            _logo_ph = _anim_logo.FindById<ContainerNode>("logo_ph");

            _user_avatar_ph = _user_avatar.FindById<ContainerNode>("user_avatar_ph");
            _place_container = _user_avatar.FindById<ColorCorrectionNode>("place_container");

            _rewards_states = _reward_cont.FindById<ControlNode>("rewards_states");

            _cb_mark_up = _cb_share.FindById<ContainerNode>("cb_mark_up");
            _share_txt = _cb_share.FindById<TtfTextNode>("share_txt");
            _cb_mark_down = _cb_share.FindById<ContainerNode>("cb_mark_down");

            _btn_ph = _collect_btn.FindById<ColorCorrectionNode>("btn_ph");

            // Collects every "item_ph" node under the star animation, not just the first, for
            // SetParticleViewFactory to fill.
            _star_anim_item_ph = _star_anim.FindAllById<RenderStatesNode>("item_ph");

            _reward_text_tf_2 = _rewards_states.FindById<TtfTextNode>("reward_text_tf_2");
            _reward_states_3 = _rewards_states.FindById<ControlNode>("reward_states_3");
            _plus_1 = _rewards_states.FindById<ControlNode>("plus_1");
            _reward_text_tf_1 = _rewards_states.FindById<TtfTextNode>("reward_text_tf_1");
            _reward_states_2 = _rewards_states.FindById<ControlNode>("reward_states_2");
            _plus_0 = _rewards_states.FindById<ControlNode>("plus_0");
            _reward_text_tf_0 = _rewards_states.FindById<BitmapTextNode>("reward_text_tf_0");
            _reward_states = _rewards_states.FindById<ControlNode>("reward_states");

            _reward_ph_2 = _reward_states_3.FindById<ContainerNode>("reward_ph_2");
            _reward_ph_1 = _reward_states_2.FindById<ContainerNode>("reward_ph_1");
            _reward_ph_0 = _reward_states.FindById<ContainerNode>("reward_ph_0");

            // All three placeholders share the id "reward_placeholder" and are told apart only by
            // the parent node searched. PlayWinAnimationAsync uses the one under _reward_states as
            // its size and start reference.
            _reward_states_3_reward_placeholder = _reward_states_3.FindById<ContainerNode>("reward_placeholder");
            _reward_states_2_reward_placeholder = _reward_states_2.FindById<ContainerNode>("reward_placeholder");
            _reward_states_reward_placeholder = _reward_states.FindById<ContainerNode>("reward_placeholder");

            // The base initialization runs after every field here has been assigned.
            base.InitializeComponents();
        }
    }
}
