/*
 * Binds a round-summary level-progress prefab to named nodes and exposes them, plus a few
 * state-machine events, through ILevelProgressRoundResultViewComponent. InitializeComponents
 * resolves every field by id, each under the parent found before it, and then calls the base. All
 * other members read those fields, so they are only usable after initialization. SetLevelData
 * writes the bar fraction, level number and "current/required" text, and it resets both ticket
 * nodes. GetShowChestTicketAction builds a sequence that the caller runs. The private helpers each
 * send one fixed event name to one node's state machine, in a synchronous form and in an _Async
 * form that returns a Task.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.NodeExtensions;
using BB.Features.User.Models;

namespace BB.Features.RoundResults.View.Components {
    /// <summary>
    /// Drives the XP bar, the level number, the progress text and the chest ticket states on the
    /// round summary. The prefab has a vip and a default copy of the progress bar, each with its
    /// own "progress_states" subtree.
    /// </summary>
    [SceneResource("builtin/bingo/round_summary", "level_progress.object")]
    public class LevelProgressRoundResultViewComponent : UiControl, ILevelProgressRoundResultViewComponent {
        /// <summary>
        /// Each field name is the node's path in the prefab, joined with underscores. The fields
        /// are assigned only in InitializeComponents and stay null until it runs.
        /// </summary>
        private ControlNode _progress_level;
        private BitmapTextNode _progress_text;
        private ControlNode _chest_ticket_states;
        private ControlNode _user_level_ph;
        private ContainerNode _progressBar_vip;
        private ContainerNode _progressBar_default;
        private ControlNode _chest_ticket;
        private ControlNode _chest_ticket_old;
        /// <summary>
        /// The level label is looked up beneath this color-correction node, which in turn sits
        /// under the level placeholder. The text SetLevelData writes therefore lives inside the
        /// placeholder that ShowBlink animates.
        /// </summary>
        private ColorCorrectionNode _xp_text_states;
        private BitmapTextNode _user_level_text;
        /// <summary>
        /// The vip and default fields come in pairs. The two copies share child ids but are
        /// distinct nodes, so an event sent to one copy's node does not reach the other copy.
        /// </summary>
        private ControlNode _progressBar_vip_progress_states;
        private ControlNode _progressBar_default_progress_states;
        private ProgressBarNode _progressBar_vip_progress_states_progress_blue;
        private ProgressBarNode _progressBar_default_progress_states_progress_blue;
        private ProgressBarNode _progressBar_vip_progress_states_progress_vip;
        private ProgressBarNode _progressBar_default_progress_states_progress_vip;
        private NinePatchNode _progressBar_vip_progress_states_progress_blue_progress;
        private ContainerNode _progressBar_vip_progress_states_progress_vip_progress;
        private NinePatchNode _progressBar_default_progress_states_progress_blue_progress;
        private ContainerNode _progressBar_default_progress_states_progress_vip_progress;
        private ControlNode _progressBar_vip_progress_states_progress_vip_progress_progressBar_animation;
        private ControlNode _progressBar_default_progress_states_progress_vip_progress_progressBar_animation;
        
        /// <summary>
        /// The constructor only hands the root node and content manager to UiControl. No node
        /// lookup happens here.
        /// </summary>
        public LevelProgressRoundResultViewComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager) {
        }

        /// <summary>
        /// This is the same node SetLevelData writes the "xp/required" string into. Text a caller
        /// puts here is overwritten by the next SetLevelData call.
        /// </summary>
        public BitmapTextNode RewardTextNode => _progress_text;
        /// <summary>
        /// The position is recomputed from the placeholder's world transform on every read and is
        /// not cached. It reflects wherever the placeholder sits at the moment of the call.
        /// </summary>
        public Vector2D RewardPosition => _user_level_ph.TransformModel.WorldTransform.Position;

        /// <summary>
        /// This exposes the same placeholder node used by RewardPosition and by ShowBlink's win
        /// event, typed as a ContainerNode.
        /// </summary>
        public ContainerNode RewardPlaceholder => _user_level_ph;

        /// <summary>
        /// The basic bar comes from the default copy, while the VIP bar and the underlay both come
        /// from the vip copy.
        /// </summary>
        public ProgressBarNode BasicXpProgressBar => _progressBar_default_progress_states_progress_blue;

        /// <summary>
        /// The VIP bar and the underlay (below) belong to the vip copy. SetLevelData never writes
        /// their values, so callers set them through these properties.
        /// </summary>
        public ProgressBarNode VipXpProgressBar => _progressBar_vip_progress_states_progress_vip;

        public ProgressBarNode XpUnderlayProgressBar => _progressBar_vip_progress_states_progress_blue;

        /// <summary>
        /// The isDauble flag is ignored, so every call sends "win" to the level placeholder.
        /// </summary>
        public void ShowBlink(bool isDauble) {
            // The event is sent synchronously. Nothing here waits for the placeholder's win state
            // to finish.
            User_level_ph_Win();
        }

        /// <summary>
        /// The bar fraction divides by RequiredExperience; for example 1500 of 3000 XP gives 0.5. A
        /// RequiredExperience of zero yields infinity or NaN because float division is used.
        /// nextLevelData is not read here. The text uses group separators, for example
        /// "1,500/3,000".
        /// </summary>
        public void SetLevelData(LevelInfoModel curLevelData, LevelInfoModel nextLevelData, long userXp)
        {
            // The casts to float come before the division. With long operands, 1500 / 3000 would
            // truncate to 0, whereas here it gives 0.5. The result is not clamped, so 4500 of 3000
            // XP yields 1.5.
            BasicXpProgressBar.Numeric.Value = (float) userXp / (float) curLevelData.RequiredExperience;

            // The label shows the current level's number. The nextLevelData argument plays no part
            // in it.
            _user_level_text.SetText(curLevelData.Level.ToString());
            // The n0 format uses the current culture's group separator and drops decimals. The
            // separator can therefore differ by locale, for example "1.500/3.000".
            string progressString = $"{userXp:n0}/{curLevelData.RequiredExperience:n0}";
            _progress_text.SetText(progressString);

            // Both ticket nodes are reset to "no_ticket" on every data refresh.
            SetChestTicketState();
        }

        /// <summary>
        /// The steps run in order, each waiting for its state change: first "blink", then
        /// "default", then "win".
        /// </summary>
        public AbstractIntervalAction GetShowChestTicketAction() =>
            new SequenceInterval(
                _chest_ticket_states.ChangeStateAndWait("blink"),
                _chest_ticket_states.ChangeStateAndWait("default"),
                _chest_ticket_states.ChangeStateAndWait("win")
            );

        /// <summary>
        /// These three public toggles only send events to the vip copy's progress states. The
        /// default copy is not changed by them.
        /// </summary>
        public void TurnOnVipProgress() => ProgressBar_vip_progress_states_VipProgress();

        public void TurnOffVipProgress() => ProgressBar_vip_progress_states_VipToDefaultProgress();

        public void SwitchToBasicProgress() => ProgressBar_vip_progress_states_DefaultProgress();

        /// <summary>
        /// This sends no_ticket synchronously to both chest_ticket and chest_ticket_old. Both are
        /// children of _chest_ticket_states, whose own blink/default/win states are driven
        /// separately by GetShowChestTicketAction.
        /// </summary>
        void SetChestTicketState() {
            Chest_ticket_NoTicket();
            Chest_ticket_old_NoTicket();
        }

        /// <summary>
        /// Every sync helper below calls StateMachine.SendEvent directly with a literal event name.
        /// Nothing checks these names against the prefab at compile time, so they must match the
        /// states defined there.
        /// </summary>
        private void Progress_level_ProgressBarDefault() {
            _progress_level.StateMachine.SendEvent("progressBar_default");
        }

        /// <summary>
        /// Every _Async helper passes the same node and event name to SendEventAsync and returns
        /// that Task without awaiting it, which leaves the decision to await with the caller.
        /// </summary>
        private Task Progress_level_ProgressBarDefault_Async() {
            return SendEventAsync(_progress_level, "progressBar_default");
        }

        private void Progress_level_ProgressBarDefaultOff() {
            _progress_level.StateMachine.SendEvent("progressBar_default_off");
        }

        private Task Progress_level_ProgressBarDefaultOff_Async() {
            return SendEventAsync(_progress_level, "progressBar_default_off");
        }

        /// <summary>
        /// Both the vip and default bar copies sit under _progress_level. These four events
        /// therefore act on the node that holds both copies, not on either copy's progress_states.
        /// </summary>
        private void Progress_level_ProgressBarVip() {
            _progress_level.StateMachine.SendEvent("progressBar_vip");
        }

        private Task Progress_level_ProgressBarVip_Async() {
            return SendEventAsync(_progress_level, "progressBar_vip");
        }

        private void Progress_level_ProgressBarVipOff() {
            _progress_level.StateMachine.SendEvent("progressBar_vip_off");
        }

        private Task Progress_level_ProgressBarVipOff_Async() {
            return SendEventAsync(_progress_level, "progressBar_vip_off");
        }

        /// <summary>
        /// The public toggles call the sync forms on the vip copy: SwitchToBasicProgress sends
        /// default_progress and TurnOnVipProgress sends vip_progress.
        /// </summary>
        private void ProgressBar_vip_progress_states_DefaultProgress() {
            _progressBar_vip_progress_states.StateMachine.SendEvent("default_progress");
        }

        private Task ProgressBar_vip_progress_states_DefaultProgress_Async() {
            return SendEventAsync(_progressBar_vip_progress_states, "default_progress");
        }

        private void ProgressBar_vip_progress_states_VipProgress() {
            _progressBar_vip_progress_states.StateMachine.SendEvent("vip_progress");
        }

        private Task ProgressBar_vip_progress_states_VipProgress_Async() {
            return SendEventAsync(_progressBar_vip_progress_states, "vip_progress");
        }

        /// <summary>
        /// TurnOffVipProgress sends vip_to_default_progress, which is a different event from the
        /// default_progress that SwitchToBasicProgress sends. The two are not interchangeable.
        /// </summary>
        private void ProgressBar_vip_progress_states_VipToDefaultProgress() {
            _progressBar_vip_progress_states.StateMachine.SendEvent("vip_to_default_progress");
        }

        private Task ProgressBar_vip_progress_states_VipToDefaultProgress_Async() {
            return SendEventAsync(_progressBar_vip_progress_states, "vip_to_default_progress");
        }

        /// <summary>
        /// This animation node lives under the vip copy's vip-fill "progress" container. The event
        /// strings, including progressBar_animation_disepere, are used exactly as spelled.
        /// </summary>
        private void ProgressBar_vip_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationStatic() {
            _progressBar_vip_progress_states_progress_vip_progress_progressBar_animation.StateMachine.SendEvent(
                "progressBar_animation_static");
        }

        private Task ProgressBar_vip_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationStatic_Async() {
            return SendEventAsync(_progressBar_vip_progress_states_progress_vip_progress_progressBar_animation,
                "progressBar_animation_static");
        }

        private void ProgressBar_vip_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationDisepere() {
            _progressBar_vip_progress_states_progress_vip_progress_progressBar_animation.StateMachine.SendEvent(
                "progressBar_animation_disepere");
        }

        private Task ProgressBar_vip_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationDisepere_Async() {
            return SendEventAsync(_progressBar_vip_progress_states_progress_vip_progress_progressBar_animation,
                "progressBar_animation_disepere");
        }

        /// <summary>
        /// The default copy accepts the same three event names as the vip copy. These helpers
        /// target only _progressBar_default_progress_states, so they leave the vip copy's state
        /// untouched.
        /// </summary>
        private void ProgressBar_default_progress_states_DefaultProgress() {
            _progressBar_default_progress_states.StateMachine.SendEvent("default_progress");
        }

        private Task ProgressBar_default_progress_states_DefaultProgress_Async() {
            return SendEventAsync(_progressBar_default_progress_states, "default_progress");
        }

        private void ProgressBar_default_progress_states_VipProgress() {
            _progressBar_default_progress_states.StateMachine.SendEvent("vip_progress");
        }

        private Task ProgressBar_default_progress_states_VipProgress_Async() {
            return SendEventAsync(_progressBar_default_progress_states, "vip_progress");
        }

        private void ProgressBar_default_progress_states_VipToDefaultProgress() {
            _progressBar_default_progress_states.StateMachine.SendEvent("vip_to_default_progress");
        }

        private Task ProgressBar_default_progress_states_VipToDefaultProgress_Async() {
            return SendEventAsync(_progressBar_default_progress_states, "vip_to_default_progress");
        }

        /// <summary>
        /// This mirrors the vip animation helpers for the default copy's progressBar_animation
        /// node, with identical event strings.
        /// </summary>
        private void ProgressBar_default_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationStatic() {
            _progressBar_default_progress_states_progress_vip_progress_progressBar_animation.StateMachine.SendEvent(
                "progressBar_animation_static");
        }

        private Task ProgressBar_default_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationStatic_Async() {
            return SendEventAsync(_progressBar_default_progress_states_progress_vip_progress_progressBar_animation,
                "progressBar_animation_static");
        }

        private void ProgressBar_default_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationDisepere() {
            _progressBar_default_progress_states_progress_vip_progress_progressBar_animation.StateMachine.SendEvent(
                "progressBar_animation_disepere");
        }

        private Task ProgressBar_default_progress_states_progress_vip_progress_progressBar_animation_ProgressBarAnimationDisepere_Async() {
            return SendEventAsync(_progressBar_default_progress_states_progress_vip_progress_progressBar_animation,
                "progressBar_animation_disepere");
        }

        /// <summary>
        /// GetShowChestTicketAction does not use these helpers. It calls ChangeStateAndWait with
        /// the names "blink", "default" and "win", so a renamed event has to be changed in both
        /// places.
        /// </summary>
        private void Chest_ticket_states_Default() {
            _chest_ticket_states.StateMachine.SendEvent("default");
        }

        private Task Chest_ticket_states_Default_Async() {
            return SendEventAsync(_chest_ticket_states, "default");
        }

        private void Chest_ticket_states_Blink() {
            _chest_ticket_states.StateMachine.SendEvent("blink");
        }

        private Task Chest_ticket_states_Blink_Async() {
            return SendEventAsync(_chest_ticket_states, "blink");
        }

        private void Chest_ticket_states_Win() {
            _chest_ticket_states.StateMachine.SendEvent("win");
        }

        private Task Chest_ticket_states_Win_Async() {
            return SendEventAsync(_chest_ticket_states, "win");
        }

        /// <summary>
        /// The "empty" event is not part of the show sequence and is only reachable through this
        /// pair.
        /// </summary>
        private void Chest_ticket_states_Empty() {
            _chest_ticket_states.StateMachine.SendEvent("empty");
        }

        private Task Chest_ticket_states_Empty_Async() {
            return SendEventAsync(_chest_ticket_states, "empty");
        }

        /// <summary>
        /// Both chest_ticket and chest_ticket_old take the same two events, ticket and no_ticket.
        /// SetChestTicketState sends only no_ticket to each.
        /// </summary>
        private void Chest_ticket_Ticket() {
            _chest_ticket.StateMachine.SendEvent("ticket");
        }

        private Task Chest_ticket_Ticket_Async() {
            return SendEventAsync(_chest_ticket, "ticket");
        }

        private void Chest_ticket_NoTicket() {
            _chest_ticket.StateMachine.SendEvent("no_ticket");
        }

        private Task Chest_ticket_NoTicket_Async() {
            return SendEventAsync(_chest_ticket, "no_ticket");
        }

        private void Chest_ticket_old_Ticket() {
            _chest_ticket_old.StateMachine.SendEvent("ticket");
        }

        private Task Chest_ticket_old_Ticket_Async() {
            return SendEventAsync(_chest_ticket_old, "ticket");
        }

        private void Chest_ticket_old_NoTicket() {
            _chest_ticket_old.StateMachine.SendEvent("no_ticket");
        }

        private Task Chest_ticket_old_NoTicket_Async() {
            return SendEventAsync(_chest_ticket_old, "no_ticket");
        }

        /// <summary>
        /// These helpers target the level placeholder, the same node RewardPosition and
        /// RewardPlaceholder expose. ShowBlink uses the win form.
        /// </summary>
        private void User_level_ph_Default() {
            _user_level_ph.StateMachine.SendEvent("default");
        }

        private Task User_level_ph_Default_Async() {
            return SendEventAsync(_user_level_ph, "default");
        }

        private void User_level_ph_Win() {
            _user_level_ph.StateMachine.SendEvent("win");
        }

        private Task User_level_ph_Win_Async() {
            return SendEventAsync(_user_level_ph, "win");
        }

        private void User_level_ph_Blink() {
            _user_level_ph.StateMachine.SendEvent("blink");
        }

        private Task User_level_ph_Blink_Async() {
            return SendEventAsync(_user_level_ph, "blink");
        }

        /// <summary>
        /// The vip_glow event is sent only through this pair.
        /// </summary>
        private void User_level_ph_VipGlow() {
            _user_level_ph.StateMachine.SendEvent("vip_glow");
        }

        private Task User_level_ph_VipGlow_Async() {
            return SendEventAsync(_user_level_ph, "vip_glow");
        }

        /// <summary>
        /// The lookup order matters because each child is searched beneath a parent found earlier.
        /// Both bar copies use the same child ids, "progress_states", "progress_blue",
        /// "progress_vip", "progress" and "progressBar_animation", so each lookup must be scoped to
        /// its own parent rather than to the root.
        /// </summary>
        protected override void InitializeComponents() {
            // The four lookups that start from the root run first, because every later lookup
            // searches beneath one of the nodes they return.
            _progress_level = _rootNode.FindById<ControlNode>("progress_level");
            _progress_text = _rootNode.FindById<BitmapTextNode>("progress_text");
            _chest_ticket_states = _rootNode.FindById<ControlNode>("chest_ticket_states");
            _user_level_ph = _rootNode.FindById<ControlNode>("user_level_ph");
            // Both bar copies are found under _progress_level, so _progress_level must be assigned
            // before these two lines run.
            _progressBar_vip = _progress_level.FindById<ContainerNode>("progressBar_vip");
            _progressBar_default = _progress_level.FindById<ContainerNode>("progressBar_default");
            _chest_ticket = _chest_ticket_states.FindById<ControlNode>("chest_ticket");
            _chest_ticket_old = _chest_ticket_states.FindById<ControlNode>("chest_ticket_old");
            _xp_text_states = _user_level_ph.FindById<ColorCorrectionNode>("xp_text_states");
            _user_level_text = _xp_text_states.FindById<BitmapTextNode>("user_level_text");
            // progress_states is resolved once per copy, from that copy's container, since the id
            // repeats across the two copies.
            _progressBar_vip_progress_states = _progressBar_vip.FindById<ControlNode>("progress_states");
            _progressBar_default_progress_states = _progressBar_default.FindById<ControlNode>("progress_states");
            _progressBar_vip_progress_states_progress_blue =
                _progressBar_vip_progress_states.FindById<ProgressBarNode>("progress_blue");
            _progressBar_default_progress_states_progress_blue =
                _progressBar_default_progress_states.FindById<ProgressBarNode>("progress_blue");
            _progressBar_vip_progress_states_progress_vip =
                _progressBar_vip_progress_states.FindById<ProgressBarNode>("progress_vip");
            _progressBar_default_progress_states_progress_vip =
                _progressBar_default_progress_states.FindById<ProgressBarNode>("progress_vip");
            // The generic type differs per fill. The blue bar's "progress" is read as a
            // NinePatchNode, while the vip bar's is read as a ContainerNode.
            _progressBar_vip_progress_states_progress_blue_progress =
                _progressBar_vip_progress_states_progress_blue.FindById<NinePatchNode>("progress");
            _progressBar_vip_progress_states_progress_vip_progress =
                _progressBar_vip_progress_states_progress_vip.FindById<ContainerNode>("progress");
            _progressBar_default_progress_states_progress_blue_progress =
                _progressBar_default_progress_states_progress_blue.FindById<NinePatchNode>("progress");
            _progressBar_default_progress_states_progress_vip_progress =
                _progressBar_default_progress_states_progress_vip.FindById<ContainerNode>("progress");
            // The progressBar_animation nodes sit under the vip fill's "progress" container in
            // each copy.
            _progressBar_vip_progress_states_progress_vip_progress_progressBar_animation =
                _progressBar_vip_progress_states_progress_vip_progress.FindById<ControlNode>(
                    "progressBar_animation");
            _progressBar_default_progress_states_progress_vip_progress_progressBar_animation =
                _progressBar_default_progress_states_progress_vip_progress.FindById<ControlNode>(
                    "progressBar_animation");

            // The base initialization runs last, after every field in this class has been
            // assigned.
            base.InitializeComponents();
        }
    }
}
