/*
 * Shows a quest badge with a title, progress, a background style for community or personal quests,
 * and a pop-up tip holding a rewards table. Every visual change is an event sent to a state
 * machine on a node found in InitializeComponents: the badge node for empty, static, show and
 * hide, the tip node for show and default, the background node for global and personal. SetData
 * fills all parts from a quest model; the show methods attach the click handler that opens the
 * tip, and the hide animation detaches it. A touch outside the badge closes an open tip.
 */
using BB.Assets;
using BB.Features.Quests.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Input;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Linq;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.Badges.Views
{
    [SceneResource("builtin/features/badges/quest", "badge_quest.object")]
    public class QuestBadgeView : UiControl, IQuestBadgeView
    {
        protected static readonly Logger Log = LogManager.Default.GetLogger("QuestBadgeView");

        protected readonly IRewardsTableViewFactory _rewardsViewFactory;
        private readonly AbstractTouchTranslator _touchTranslator;

        private ControlNode _tip;
        private ControlNode _badge;
        private ContainerNode _reward_size, _reward_ph;
        private ButtonNode _quest_btn;
        private ControlNode _bg_states;
        private ProgressBarNode _progress;
        private BitmapTextNode _progress_txt;
        private MultilineBitmapTextNode _badge_txt;
        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// True while the tip state machine has an active state with id "show"; reading it before
        /// InitializeComponents has run throws, because _tip is still null.
        /// </summary>
        public bool IsTipActive
        {
            get
            {
                return _tip.StateMachine
                    .GetActiveStates().Any(s => s.Id == "show");
            }
        }

        /// <summary>
        /// Coin and credit reward types, daily ones included, are drawn with the ShortPrefix text
        /// mode in the rewards table; types not listed are left to the table's own handling.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Models.Rewards.RewardType, TextModes> _textModesSettings
            = new System.Collections.Generic.Dictionary<Models.Rewards.RewardType, TextModes>
            {
                { Models.Rewards.RewardType.Coins, TextModes.ShortPrefix },
                { Models.Rewards.RewardType.DailyCoins, TextModes.ShortPrefix },
                { Models.Rewards.RewardType.Credits, TextModes.ShortPrefix },
                { Models.Rewards.RewardType.DailyCredits, TextModes.ShortPrefix },
            };

        /// <summary>
        /// Listens to every translated touch so the tip can be closed from outside the badge;
        /// OnDispose removes the handler so the translator no longer calls into this view.
        /// </summary>
        public QuestBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager, 
                              AbstractTouchTranslator touchTranslator, IRewardsTableViewFactory rewardsViewFactory)            
            : base(rootNode, contentManager)
        {
            _rewardsViewFactory = rewardsViewFactory;
            _touchTranslator = touchTranslator;

            touchTranslator.Translated += OnTouchTranslated;
        }

        protected override void OnDispose()
        {
            _touchTranslator.Translated -= OnTouchTranslated;
            base.OnDispose();
        }

        /// <summary>
        /// Each call replaces everything an earlier SetData wrote, the rewards table included.
        /// </summary>
        public void SetData(QuestModel model)
        {
            SetText(model.Title);
            SetType(model.Type);
            SetProgress(model.Progress, model.ProgressGoal);
            SetRewards(model.Rewards);
        }

        /// <summary>
        /// Each call adds the click handler once more, so a show call needs a
        /// ShowHideAnimationAsync before the next one, or one click would run ShowTip twice.
        /// </summary>
        public void ShowStatic()
        {
            _quest_btn.Clicked += OnBadgeClicked;
            Badge_Static();
        }

        public void ShowAppearanceAnimation()
        {
            _quest_btn.Clicked += OnBadgeClicked;
            Badge_Show();
        }

        /// <summary>
        /// The handler is removed before the hide animation is awaited, so clicks during the
        /// animation no longer open the tip.
        /// </summary>
        public async Task ShowHideAnimationAsync()
        {
            _quest_btn.Clicked -= OnBadgeClicked;
            await Badge_Hide_Async();
        }

        public void Reset()
        {
            Badge_Empty();
        }

        private void SetText(string text)
        {
            _badge_txt.SetText(text);
        }

        /// <summary>
        /// Example: progress 3 and goal 10 give the text "3/10" and a bar value of 0.3; the cast
        /// makes it a float division, so a goal of 0 gives Infinity, or NaN when progress is also
        /// 0.
        /// </summary>
        private void SetProgress(int progress, int goal)
        {
            var text = $"{progress}/{goal}";
            _progress_txt.SetText(text);

            _progress.Numeric.Value = (float) progress / goal;
        }

        /// <summary>
        /// Community quests get the global back style and every other type the personal one, so the
        /// warning branch in SetBackStayle is never reached from here.
        /// </summary>
        private void SetType(QuestType type)
        {
            var styleId = type == QuestType.Community
                ? QuestBadgeBackStyles.Global
                : QuestBadgeBackStyles.Personal;

            SetBackStayle(styleId);
        }

        private void SetRewards(Models.Rewards.RewardModel[] rewards)
        {
            // Both sizes come from nodes inside the tip: the placeholder that will hold the table
            // and a node whose bounds set the table size.
            var size = _reward_ph.BoundingRect.Size();
            var tableSize = _reward_size.BoundingRect.Size();

            var rewardsView = _rewardsViewFactory.Create(
                size, tableSize, 
                SegmentAlignMode.Center, SegmentAlignMode.Center, 
                _textModesSettings
            );

            rewardsView.AddRewards(rewards, RewardDestination.Default);

            // A new rewards table is made on each call, so the earlier one is destroyed first.
            _reward_ph.RemoveAllChildren(Monosyne.Components.ComponentRemoveMode.Destroy);
            _reward_ph.AddChild(rewardsView);
        }

        private void OnBadgeClicked()
        {
            ShowTip();
        }

        /// <summary>
        /// async void, so callers do not wait for it. When the tip is already showing it is sent
        /// back to default and, after a wait of 100 on the content frame pulse timer, shown again,
        /// so a second click replays the show animation.
        /// </summary>
        private async void ShowTip()
        {
            if (IsTipActive)
            {
                HideTip();
                await GameTimer.Wait(100, Content.GetFramePulse());
            }

            Tip_Show();
        }

        private void HideTip()
        {
            Tip_Default();
        }

        /// <summary>
        /// The async helpers are called without awaiting, so the background change starts and this
        /// method returns at once.
        /// </summary>
        private void SetBackStayle(QuestBadgeBackStyles style)
        {
            switch (style)
            {
                case QuestBadgeBackStyles.Global:
                    Bg_states_Global_Async();
                    break;
                case QuestBadgeBackStyles.Personal:
                    Bg_states_Personal_Async();
                    break;
                default:
                    var message = $"Undefined back style: {style}!";
                    Log.Warn(message);
                    break;
            }
        }

        /// <summary>
        /// Events other than touches are ignored; a touch whose location lies outside the content
        /// bounding rectangle closes the tip if it is open.
        /// </summary>
        private void OnTouchTranslated(Event e)
        {
            var te = e as TouchEvent;
            if (te != null)
            {
                var p = te.Touch.Location;

                if (IsTipActive && !Content.BoundingRect.Contains(p))
                {
                    HideTip();
                }
            }
        }

        /// <summary>
        /// Each pair below sends one state machine event: the plain form fires it through the
        /// node's StateMachine, the _Async form returns the task from SendEventAsync for callers
        /// that wait on it.
        /// </summary>
        private void Tip_Default()
        {
            _tip.StateMachine
                .SendEvent("default");
        }

        private Task Tip_Default_Async()
        {
            return _tip.SendEventAsync("default");
        }

        private void Tip_Show()
        {
            _tip.StateMachine
                .SendEvent("show");
        }

        private Task Tip_Show_Async()
        {
            return _tip.SendEventAsync("show");
        }

        private void Badge_Static()
        {
            _badge.StateMachine
                .SendEvent("static");
        }

        private Task Badge_Static_Async()
        {
            return _badge.SendEventAsync("static");
        }

        private void Badge_Hide()
        {
            _badge.StateMachine
                .SendEvent("hide");
        }

        private Task Badge_Hide_Async()
        {
            return _badge.SendEventAsync("hide");
        }

        private void Badge_Show()
        {
            _badge.StateMachine
                .SendEvent("show");
        }

        private Task Badge_Show_Async()
        {
            return _badge.SendEventAsync("show");
        }

        private void Badge_Empty()
        {
            _badge.StateMachine
                .SendEvent("empty");
        }

        private Task Badge_Empty_Async()
        {
            return _badge.SendEventAsync("empty");
        }

        private void Quest_btn_Up()
        {
            _quest_btn.StateMachine
                .SendEvent("up");
        }

        private Task Quest_btn_Up_Async()
        {
            return _quest_btn.SendEventAsync("up");
        }

        private void Bg_states_Personal()
        {
            _bg_states.StateMachine
                .SendEvent("personal");
        }

        private Task Bg_states_Personal_Async()
        {
            return _bg_states.SendEventAsync("personal");
        }

        private void Bg_states_Global()
        {
            _bg_states.StateMachine
                .SendEvent("global");
        }

        private Task Bg_states_Global_Async()
        {
            return _bg_states.SendEventAsync("global");
        }

        /// <summary>
        /// The reward nodes sit under tip and the background, progress, text and sound nodes under
        /// quest_btn, so tip, badge and quest_btn are found before their children.
        /// </summary>
        protected override void InitializeComponents()
        {
            _tip = _rootNode.FindById<ControlNode>("tip");
            _badge = _rootNode.FindById<ControlNode>("badge");
            _reward_size = _tip.FindById<ContainerNode>("reward_size");
            _reward_ph = _tip.FindById<ContainerNode>("reward_ph");
            _quest_btn = _badge.FindById<ButtonNode>("quest_btn");
            _bg_states = _quest_btn.FindById<ControlNode>("bg_states");
            _progress = _quest_btn.FindById<ProgressBarNode>("progress");
            _progress_txt = _quest_btn.FindById<BitmapTextNode>("progress_txt");
            _badge_txt = _quest_btn.FindById<MultilineBitmapTextNode>("badge_txt");
            _mc_sfxButtonSound = _quest_btn.FindById<SoundNode>("mc_sfxButtonSound");

            base.InitializeComponents();
        }
    }
}
