/*
 * A quest badge view loaded from a scene resource. Its node fields are found by id in
 * InitializeComponents, and its appearance is driven by sending named events to the nodes' state
 * machines. SetData fills in the title, the progress and the background style from a quest model.
 * The show, static, hide and reset calls map to events on the badge node. Reward content goes
 * either into the normal placeholder with a description, or into the full-size placeholder with
 * the description cleared.
 */
using BB.Assets;
using BB.Features.Badges.Views;
using BB.Features.Quests.Models;
using Monosyne;
using Monosyne.Content;
using BB.MonosyneExt;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using XLog;
using BB.Logging;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Fsm;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views
{
    [SceneResource("builtin/features/badges/quest", "badge_quest_bff.object")]
    internal class BffQuestBadgeView : UiControl, IBffQuestBadgeView
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BffQuestBadgeView", LogCategory.Bingo);

        private ControlNode _badge;
        private ButtonNode _quest_btn;
        private ProgressBarNode _progress;
        private BitmapTextNode _progress_txt;
        private ControlNode _bg_states;
        private MultilineBitmapTextNode _badge_txt;
        private ContainerNode _reward_ph;
        private ContainerNode _reward_ph_fullsize;
        private BitmapTextNode _reward_txt;
        private ContainerNode _mc_sfxButtonSound;
        /// <summary>
        /// The constructor body uses _quest_btn, which only InitializeComponents assigns, so that
        /// method has to have run before this line.
        /// </summary>
        public BffQuestBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _quest_btn.Disabled = true;
        }

        /// <summary>
        /// The tip is never reported as active.
        /// </summary>
        public bool IsTipActive => false;

        /// <summary>
        /// Size of the normal reward placeholder's bounding rectangle. StyledRewardBannerSize gives
        /// the same for the full-size placeholder.
        /// </summary>
        public Size RewardSize => _reward_ph.BoundingRect.Size();

        public Size StyledRewardBannerSize => _reward_ph_fullsize.BoundingRect.Size();

        public void SetData(QuestModel model)
        {
            SetText(model.Title);
            SetType(model.Type);
            SetProgress(model.Progress, model.ProgressGoal);
        }

        public void ShowStatic()
        {
            Badge_Static();
        }

        public void ShowAppearanceAnimation()
        {
            Badge_Show();
        }

        public Task ShowHideAnimationAsync()
        {
            // Unlike the show and static calls, hiding returns the task from SendEventAsync, so a
            // caller can wait on the hide event.
            return Badge_Hide_Async();
        }

        public void Reset()
        {
            Badge_Empty();
        }

        public void SetRewardView(IContentView rewardView, string description)
        {
            _reward_ph.AddWithScaling(rewardView);
            _reward_txt.SetText(description);
        }

        public void SetStyledRewardBanner(IContentView rewardView)
        {
            // Uses the full-size placeholder and clears the description text that SetRewardView
            // would otherwise fill.
            _reward_ph_fullsize.AddWithScaling(rewardView);
            _reward_txt.SetText(string.Empty);
        }

        private void SetText(string text)
        {
            _badge_txt.SetText(text);
        }

        private void SetProgress(int progress, int goal)
        {
            // Example: progress 3 with goal 4 shows "3/4" and sets the bar to 0.75. The float cast
            // keeps the division from being done on integers, which would give 0. With goal 0, the
            // float division gives infinity, or NaN when progress is also 0.
            var textProgress = string.Format("{0}/{1}", progress, goal);
            _progress_txt.SetText(textProgress);
            _progress.Numeric.Value = (float)progress / goal;
        }

        private void SetType(QuestType type)
        {
            // Any quest type other than Global gets the Personal background.
            var style = type == QuestType.Global ? QuestBadgeBackStyles.Global : QuestBadgeBackStyles.Personal;
            SetBackStayle(style);
        }

        private void SetBackStayle(QuestBadgeBackStyles style)
        {
            // The task returned by each background event is not awaited. The default branch only
            // logs a warning, and SetType passes only Global or Personal.
            switch (style)
            {
                case QuestBadgeBackStyles.Global:
                    Bg_states_Global_Async();
                    break;
                case QuestBadgeBackStyles.Personal:
                    Bg_states_Personal_Async();
                    break;
                default:
                    var message = string.Format("Undefined back style: {0}!", style);
                    Log.Warn(message);
                    break;
            }
        }

        #region Generated by codegen

        #region State machines

        /// <summary>
        /// Each helper sends one named event to a node's state machine, either directly or through
        /// SendEventAsync, which returns a Task.
        /// </summary>
        private void Badge_Static()
        {
            _badge.StateMachine.SendEvent("static");
        }

        private Task Badge_Static_Async() => SendEventAsync(_badge, "static");

        private void Badge_Show()
        {
            _badge.StateMachine.SendEvent("show");
        }

        private Task Badge_Show_Async() => SendEventAsync(_badge, "show");

        private void Badge_Hide()
        {
            _badge.StateMachine.SendEvent("hide");
        }

        private Task Badge_Hide_Async() => SendEventAsync(_badge, "hide");

        private void Badge_Empty()
        {
            _badge.StateMachine.SendEvent("empty");
        }

        private Task Badge_Empty_Async() => SendEventAsync(_badge, "empty");

        private void Quest_btn_Up()
        {
            _quest_btn.StateMachine.SendEvent("up");
        }

        private Task Quest_btn_Up_Async() => SendEventAsync(_quest_btn, "up");

        private void Bg_states_Personal()
        {
            _bg_states.StateMachine.SendEvent("personal");
        }

        private Task Bg_states_Personal_Async() => SendEventAsync(_bg_states, "personal");

        private void Bg_states_Global()
        {
            _bg_states.StateMachine.SendEvent("global");
        }

        private Task Bg_states_Global_Async() => SendEventAsync(_bg_states, "global");

        #endregion

        /// <summary>
        /// The badge is looked up under the root node and every other node under the quest button,
        /// so the scene has to keep that nesting. base.InitializeComponents runs last, after every
        /// field is assigned.
        /// </summary>
        protected override void InitializeComponents()
        {
            _badge = _rootNode.FindById<ControlNode>("badge");
            _quest_btn = _badge.FindById<ButtonNode>("quest_btn");
            _progress = _quest_btn.FindById<ProgressBarNode>("progress");
            _progress_txt = _quest_btn.FindById<BitmapTextNode>("progress_txt");
            _bg_states = _quest_btn.FindById<ControlNode>("bg_states");
            _badge_txt = _quest_btn.FindById<MultilineBitmapTextNode>("badge_txt");
            _reward_ph = _quest_btn.FindById<ContainerNode>("reward_ph");
            _reward_ph_fullsize = _quest_btn.FindById<ContainerNode>("reward_ph_fullsize");
            _reward_txt = _quest_btn.FindById<BitmapTextNode>("reward_txt");
            _mc_sfxButtonSound = _quest_btn.FindById<ContainerNode>("mc_sfxButtonSound");

            base.InitializeComponents();
        }

        #endregion
    }
}
