/*
 * Presents one map milestone: a clickable button whose nested nodes show lock state, gift tier and
 * a progress counter, plus a particle node. Setting State sends "locked", "unlocked" or
 * "completed" to the outer milestone node. SetObjectiveType sends a tier event to the gift node,
 * either animated or static. ShowUnlockAsync drives the outer node into the tier's unlock state,
 * and SetProgress writes "current/max" text. The constructor body uses _milestone_button, which
 * only InitializeComponents assigns, so that method has to have run by then. OnDispose releases
 * the particle wrapping made in the constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.MapMilestones.Models;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core.Controls;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.App.Map.Views
{
    /// <summary>
    /// Associates this view with milestone.object in the builtin/features/milestones/milestone
    /// folder.
    /// </summary>
    [SceneResource("builtin/features/milestones/milestone", "milestone.object")]
    public class MapMilestoneView : BB.Assets.UiControl, IMapMilestoneView
    {
        public MapMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Forwards each button click as Clicked with this view as the argument, so one
            // listener handling many milestones can tell which one was clicked.
            _milestone_button.Clicked += () => Clicked(this);

            // The particle node is found by searching from the root. It is wrapped with a node
            // built by the given ReferenceModelNode factory, and the returned IDisposable is kept
            // so OnDispose can undo the wrapping.
            _particlesWrapDisposable = _rootNode
                .FindById<ParticleNode>("milestone_particles")
                .WrapWithNode(() => new ReferenceModelNode(Game));
        }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nobody has
        /// subscribed.
        /// </summary>
        public event Action<IMapMilestoneView> Clicked = p => { };

        /// <summary>
        /// Returns the unlock_end_point control, exposed only as an AbstractNode.
        /// </summary>
        public AbstractNode ParticleDestination => _unlock_end_point;

        /// <summary>
        /// Write-only. Each value sends a single synchronous event to the outer _milestone node.
        /// </summary>
        public MapMilestoneState State
        {
            set
            {
                switch (value)
                {
                    case MapMilestoneState.Locked:
                        Milestone_Locked();
                        break;
                    case MapMilestoneState.Unlocked:
                        Milestone_Unlocked();
                        break;
                    case MapMilestoneState.Completed:
                        Milestone_Completed();
                        break;
                    default:
                        // Enum values outside the three handled states throw instead of being
                        // ignored.
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        /// <summary>
        /// Chooses the event from both the tier and the appearance. For example, Silver with
        /// Animation sends "silver_anim", while Silver with any other AppearanceEffect sends
        /// "silver".
        /// </summary>
        public void SetObjectiveType(MapMilestoneObjectiveType type, AppearanceEffect appearance)
        {
            switch (type)
            {
                case MapMilestoneObjectiveType.Bronze:
                    if (appearance == AppearanceEffect.Animation)
                        Gift_type_BronzeAnim();
                    else
                        Gift_type_Bronze();
                    break;
                case MapMilestoneObjectiveType.Silver:
                    if (appearance == AppearanceEffect.Animation)
                        Gift_type_SilverAnim();
                    else
                        Gift_type_Silver();
                    break;
                case MapMilestoneObjectiveType.Gold:
                    if (appearance == AppearanceEffect.Animation)
                        Gift_type_GoldenAnim();
                    else
                        Gift_type_Golden();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Uses the unlock constant for the tier as the target state and returns ToStateAsync's
        /// task with the token. An unknown tier throws before any state change is requested.
        /// </summary>
        public Task ShowUnlockAsync(MapMilestoneObjectiveType type, CancellationToken token)
        {
            switch (type)
            {
                case MapMilestoneObjectiveType.Bronze:
                    return _milestone.ToStateAsync(UnlockBronzeState, token);
                case MapMilestoneObjectiveType.Silver:
                    return _milestone.ToStateAsync(UnlockSilverState, token);
                case MapMilestoneObjectiveType.Gold:
                    return _milestone.ToStateAsync(UnlockGoldState, token);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Always sends "golden_done" to the gift node, whatever tier was set before.
        /// </summary>
        public void SetObjectivesCompleted()
        {
            Gift_type_GoldenDone();
        }

        /// <summary>
        /// The values are formatted with no clamping or validation. For example, current 3 and max
        /// 10 show "3/10", and current 12 and max 10 show "12/10".
        /// </summary>
        public void SetProgress(int current, int max)
        {
            _progress_txt.SetText($"{current}/{max}");
        }

        /// <summary>
        /// The particle wrapping is released before the base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            _particlesWrapDisposable.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Every node below gets a pair of helpers: a synchronous one that sends the event
        /// directly, and an _Async one that sends the same event through the base SendEventAsync.
        /// </summary>
        private void Milestone_Locked()
        {
            _milestone.StateMachine.SendEvent("locked");
        }

        private Task Milestone_Locked_Async()
        {
            return SendEventAsync(_milestone, "locked");
        }

        private void Milestone_Unlocked()
        {
            _milestone.StateMachine.SendEvent("unlocked");
        }

        private Task Milestone_Unlocked_Async()
        {
            return SendEventAsync(_milestone, "unlocked");
        }

        private void Milestone_Completed()
        {
            _milestone.StateMachine.SendEvent("completed");
        }

        private Task Milestone_Completed_Async()
        {
            return SendEventAsync(_milestone, "completed");
        }

        private void Milestone_UnlockBronze()
        {
            _milestone.StateMachine.SendEvent(UnlockBronzeState);
        }

        /// <summary>
        /// The literal "unlock_bronze" equals UnlockBronzeState, so this helper and its synchronous
        /// twin send the same event; if the constant is renamed, this literal has to change with
        /// it. The same applies to the bronze helpers for the other two nodes.
        /// </summary>
        private Task Milestone_UnlockBronze_Async()
        {
            return SendEventAsync(_milestone, "unlock_bronze");
        }

        private void Milestone_UnlockSilver()
        {
            _milestone.StateMachine.SendEvent(UnlockSilverState);
        }

        private Task Milestone_UnlockSilver_Async()
        {
            return SendEventAsync(_milestone, UnlockSilverState);
        }

        private void Milestone_UnlockGolden()
        {
            _milestone.StateMachine.SendEvent(UnlockGoldState);
        }

        private Task Milestone_UnlockGolden_Async()
        {
            return SendEventAsync(_milestone, UnlockGoldState);
        }

        private void Milestone_button_Up()
        {
            _milestone_button.StateMachine.SendEvent("up");
        }

        private Task Milestone_button_Up_Async()
        {
            return SendEventAsync(_milestone_button, "up");
        }

        /// <summary>
        /// This nested node accepts the same locked, unlocked, completed and unlock event names as
        /// the outer milestone node.
        /// </summary>
        private void Btn_content_states_Unlocked()
        {
            _btn_content_states.StateMachine.SendEvent("unlocked");
        }

        private Task Btn_content_states_Unlocked_Async()
        {
            return SendEventAsync(_btn_content_states, "unlocked");
        }

        private void Btn_content_states_Completed()
        {
            _btn_content_states.StateMachine.SendEvent("completed");
        }

        private Task Btn_content_states_Completed_Async()
        {
            return SendEventAsync(_btn_content_states, "completed");
        }

        private void Btn_content_states_Locked()
        {
            _btn_content_states.StateMachine.SendEvent("locked");
        }

        private Task Btn_content_states_Locked_Async()
        {
            return SendEventAsync(_btn_content_states, "locked");
        }

        private void Btn_content_states_UnlockBronze()
        {
            _btn_content_states.StateMachine.SendEvent(UnlockBronzeState);
        }

        private Task Btn_content_states_UnlockBronze_Async()
        {
            return SendEventAsync(_btn_content_states, "unlock_bronze");
        }

        private void Btn_content_states_UnlockSilver()
        {
            _btn_content_states.StateMachine.SendEvent(UnlockSilverState);
        }

        private Task Btn_content_states_UnlockSilver_Async()
        {
            return SendEventAsync(_btn_content_states, UnlockSilverState);
        }

        private void Btn_content_states_UnlockGolden()
        {
            _btn_content_states.StateMachine.SendEvent(UnlockGoldState);
        }

        private Task Btn_content_states_UnlockGolden_Async()
        {
            return SendEventAsync(_btn_content_states, UnlockGoldState);
        }

        /// <summary>
        /// The progress node shares the outer node's state event names.
        /// </summary>
        private void Progress_Locked()
        {
            _progress.StateMachine.SendEvent("locked");
        }

        private Task Progress_Locked_Async()
        {
            return SendEventAsync(_progress, "locked");
        }

        private void Progress_Unlocked()
        {
            _progress.StateMachine.SendEvent("unlocked");
        }

        private Task Progress_Unlocked_Async()
        {
            return SendEventAsync(_progress, "unlocked");
        }

        private void Progress_Completed()
        {
            _progress.StateMachine.SendEvent("completed");
        }

        private Task Progress_Completed_Async()
        {
            return SendEventAsync(_progress, "completed");
        }

        private void Progress_UnlockBronze()
        {
            _progress.StateMachine.SendEvent(UnlockBronzeState);
        }

        private Task Progress_UnlockBronze_Async()
        {
            return SendEventAsync(_progress, "unlock_bronze");
        }

        private void Progress_UnlockSilver()
        {
            _progress.StateMachine.SendEvent(UnlockSilverState);
        }

        private Task Progress_UnlockSilver_Async()
        {
            return SendEventAsync(_progress, UnlockSilverState);
        }

        private void Progress_UnlockGolden()
        {
            _progress.StateMachine.SendEvent(UnlockGoldState);
        }

        private Task Progress_UnlockGolden_Async()
        {
            return SendEventAsync(_progress, UnlockGoldState);
        }

        /// <summary>
        /// The gift node has its own vocabulary: a static tier name, a "_anim" and a "_unlock"
        /// variant of each tier, and "golden_done".
        /// </summary>
        private void Gift_type_Bronze()
        {
            _gift_type.StateMachine.SendEvent("bronze");
        }

        private Task Gift_type_Bronze_Async()
        {
            return SendEventAsync(_gift_type, "bronze");
        }

        private void Gift_type_Silver()
        {
            _gift_type.StateMachine.SendEvent("silver");
        }

        private Task Gift_type_Silver_Async()
        {
            return SendEventAsync(_gift_type, "silver");
        }

        private void Gift_type_Golden()
        {
            _gift_type.StateMachine.SendEvent("golden");
        }

        private Task Gift_type_Golden_Async()
        {
            return SendEventAsync(_gift_type, "golden");
        }

        private void Gift_type_GoldenDone()
        {
            _gift_type.StateMachine.SendEvent("golden_done");
        }

        private Task Gift_type_GoldenDone_Async()
        {
            return SendEventAsync(_gift_type, "golden_done");
        }

        private void Gift_type_BronzeAnim()
        {
            _gift_type.StateMachine.SendEvent("bronze_anim");
        }

        private Task Gift_type_BronzeAnim_Async()
        {
            return SendEventAsync(_gift_type, "bronze_anim");
        }

        private void Gift_type_SilverAnim()
        {
            _gift_type.StateMachine.SendEvent("silver_anim");
        }

        private Task Gift_type_SilverAnim_Async()
        {
            return SendEventAsync(_gift_type, "silver_anim");
        }

        private void Gift_type_GoldenAnim()
        {
            _gift_type.StateMachine.SendEvent("golden_anim");
        }

        private Task Gift_type_GoldenAnim_Async()
        {
            return SendEventAsync(_gift_type, "golden_anim");
        }

        private void Gift_type_BronzeUnlock()
        {
            _gift_type.StateMachine.SendEvent("bronze_unlock");
        }

        private Task Gift_type_BronzeUnlock_Async()
        {
            return SendEventAsync(_gift_type, "bronze_unlock");
        }

        private void Gift_type_SilverUnlock()
        {
            _gift_type.StateMachine.SendEvent("silver_unlock");
        }

        private Task Gift_type_SilverUnlock_Async()
        {
            return SendEventAsync(_gift_type, "silver_unlock");
        }

        private void Gift_type_GoldenUnlock()
        {
            _gift_type.StateMachine.SendEvent("golden_unlock");
        }

        private Task Gift_type_GoldenUnlock_Async()
        {
            return SendEventAsync(_gift_type, "golden_unlock");
        }

        /// <summary>
        /// These names are shared by the three state machines: they act as target states in
        /// ShowUnlockAsync and as event names in the helpers.
        /// </summary>
        private const string UnlockBronzeState = "unlock_bronze";
        private const string UnlockSilverState = "unlock_silver";
        private const string UnlockGoldState = "unlock_golden";

        /// <summary>
        /// Set once in the constructor and disposed in OnDispose.
        /// </summary>
        private readonly IDisposable _particlesWrapDisposable;

        /// <summary>
        /// Every node field below is assigned in InitializeComponents.
        /// </summary>
        private ControlNode _milestone;
        private ControlNode _unlock_end_point;
        private ButtonNode _milestone_button;
        private ControlNode _btn_content_states;
        private ControlNode _progress;
        private ControlNode _gift_type;
        private BitmapTextNode _progress_txt;
        /// <summary>
        /// Resolved under _gift_type, whereas the constructor's wrapping searches for the same id
        /// from the root.
        /// </summary>
        private ParticleNode _milestone_particles;

        protected override void InitializeComponents()
        {
            // Each lookup searches inside the node found just before it. The scene therefore needs
            // this hierarchy: milestone, then milestone_button, then btn_content_states, which
            // holds both progress and gift_type; progress_txt sits under progress and
            // milestone_particles under gift_type.
            _milestone = _rootNode.FindById<ControlNode>("milestone");
            _unlock_end_point = _rootNode.FindById<ControlNode>("unlock_end_point");
            _milestone_button = _milestone.FindById<ButtonNode>("milestone_button");
            _btn_content_states = _milestone_button.FindById<ControlNode>("btn_content_states");
            _progress = _btn_content_states.FindById<ControlNode>("progress");
            _gift_type = _btn_content_states.FindById<ControlNode>("gift_type");
            _progress_txt = _progress.FindById<BitmapTextNode>("progress_txt");
            _milestone_particles = _gift_type.FindById<ParticleNode>("milestone_particles");
            // Base initialization runs only after all the node fields are set.
            base.InitializeComponents();
        }
    }
}
