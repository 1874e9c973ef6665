/*
 * Rotates quest badges on the controller's canvas. On start it subscribes to quest updates, shows
 * the first active quest of the session's city without animation, and starts two frame-pulse
 * timers: one checks each second whether the shown quest is still active, the other moves to the
 * next quest after a configured timeout. A change animates the new badge in before the old one
 * out. Badges are cached per quest id and reused. Stopping or a quest update ends both timers,
 * bumps a version counter so callbacks already running don't re-arm, and unloads the badges; an
 * update then shows them again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Controllers;
using BB.Features.Badges;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Quests;
using BB.Features.Quests.Common;
using BB.Features.Quests.Models;
using BB.MonosyneExt.Utils;
using Core.Utils;
using DynamicConfig;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    internal class QuestsBadgeController : ControllerBase
    {
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly IQuestsRepository _questsRepository;
        private readonly IBingoSession _bingoSession;
        private readonly QuestsEventAggregator _eventAggregator;
        /// <summary>
        /// Read once at construction from dynamic config; the delay between badge rotations.
        /// </summary>
        private readonly int _badgesTimeoutMs;

        /// <summary>
        /// Entries are added only while the controller is alive; all are disposed in OnDispose and
        /// reset, not removed, on hide.
        /// </summary>
        private readonly Dictionary<string, IQuestBadgeView> _badgesMap = new Dictionary<string, IQuestBadgeView>();

        /// <summary>
        /// Starts at -1 so the first TryGetQuest increments it to index 0.
        /// </summary>
        private int _currentIndex = -1;
        private QuestModel _activeQuest;
        /// <summary>
        /// Stops a second timer callback from starting a change while one is still awaiting
        /// animations.
        /// </summary>
        private bool _isBadgesChanging;
        /// <summary>
        /// Incremented on every hide, so a timer callback can tell that its timers were replaced.
        /// </summary>
        private int _badgesShowVersion;
        private AbstractIntervalAction _checkQuestTimeAction;
        private AbstractIntervalAction _badgeTimeOutAction;

        public QuestsBadgeController(
            IBadgeViewFactory badgeViewFactory,
            IQuestsRepository questsRepository,
            IBingoSession bingoSession,
            IDynamicConfig dynamicConfig,
            QuestsEventAggregator eventAggregator)
        {
            _badgeViewFactory = badgeViewFactory;
            _questsRepository = questsRepository;
            _bingoSession = bingoSession;
            _eventAggregator = eventAggregator;
            _badgesTimeoutMs = dynamicConfig.Get<int>("bingo_game:quest_badges_timeout_ms");
        }

        public override bool HasFastInitialization => true;

        private bool IsAnyQuestActive => _activeQuest != null;

        protected override void OnInitialize()
        {
        }

        protected override void OnDispose()
        {
            foreach (var b in _badgesMap.Values)
                b.Dispose();
        }

        protected override async void OnStart()
        {
            _eventAggregator.QuestsUpdated.Subscribe(OnQuestsUpdated);
            // OnStart is async void, so it returns before the badge is shown and the timers exist.
            await ShowBadgesAsync();
        }

        protected override void OnStop()
        {
            _eventAggregator.QuestsUpdated.Unsubscribe(OnQuestsUpdated);
            HideBadges();
        }

        private void OnQuestsUpdated() => ReloadBadges();

        private async Task ShowBadgesAsync()
        {
            if (TryGetQuest(out _activeQuest))
            {
                await ShowBadgeAsync(_activeQuest, true);
                // The quest check timer is started only when a quest was found.
                _checkQuestTimeAction = ActionsUtils.StartTimeOutAction(CheckQuestTime, 1000, ViewContext.View.GetFramePulse());
            }

            // This timer starts even with no quest; its callbacks then return early and re-arm, so
            // new quests appear only through a quest update reload.
            _badgeTimeOutAction = ActionsUtils.StartTimeOutAction(OnBadgeTimeOut, _badgesTimeoutMs, ViewContext.View.GetFramePulse());
        }

        private void HideBadges()
        {
            _checkQuestTimeAction?.End();
            _badgeTimeOutAction?.End();
            _badgesShowVersion++;
            _isBadgesChanging = false;
            foreach (var b in _badgesMap.Values)
            {
                if (((IContentView)b).HasParent())
                    ((IContentView)b).RemoveFromParent(ComponentRemoveMode.Unload);
                b.Reset();
            }
        }

        private async void OnBadgeTimeOut()
        {
            if (!IsControllerAlive)
                return;

            // If HideBadges ran during the await, the version differs and this callback stops. The
            // timers are left to the show that follows the hide, and no duplicate is started.
            var showVersion = _badgesShowVersion;
            await TryChangeBadgeAsync();
            if (showVersion != _badgesShowVersion)
                return;
            _badgeTimeOutAction = ActionsUtils.StartTimeOutAction(OnBadgeTimeOut, _badgesTimeoutMs, ViewContext.View.GetFramePulse());
        }

        private async void CheckQuestTime()
        {
            if (!IsAnyQuestActive || !IsControllerAlive)
                return;

            var showVersion = _badgesShowVersion;
            // The badge changes only once the shown quest is no longer active; otherwise the timer
            // is just re-armed.
            if (!_activeQuest.IsActive())
                await TryChangeBadgeAsync();
            if (showVersion != _badgesShowVersion)
                return;

            _checkQuestTimeAction = ActionsUtils.StartTimeOutAction(CheckQuestTime, 1000, ViewContext.View.GetFramePulse());
        }

        private async Task ShowBadgeAsync(QuestModel model, bool isStatic)
        {
            var badge = await GetBadgeAsync(model);
            // A badge fetched after a stop was requested is not attached.
            if (StopToken.IsCancellationRequested)
                return;

            Canvas.AddChild(badge);
            if (isStatic)
                badge.ShowStatic();
            else
                badge.ShowAppearanceAnimation();
        }

        private async Task<IQuestBadgeView> GetBadgeAsync(QuestModel model)
        {
            if (_badgesMap.TryGetValue(model.Id, out var badge))
            {
                badge.SetData(model);
            }
            else
            {
                badge = await CreateQuestBadgeAsync(model);
                // If the controller died during creation, the new badge is disposed instead of
                // cached.
                if (IsControllerAlive)
                    _badgesMap.Add(model.Id, badge);
                else
                    badge.Dispose();
            }

            return badge;
        }

        private Task TryChangeBadgeAsync()
        {
            // Assumes the active quest's badge is in the map. A change is skipped while another
            // runs, when no quest is shown, or while the shown badge's tip is active.
            if (!IsControllerAlive || _isBadgesChanging || !IsAnyQuestActive || _badgesMap[_activeQuest.Id].IsTipActive)
                return TaskUtils.CompletedTask;

            return ChangeBadgeAsync();
        }

        private async Task ChangeBadgeAsync()
        {
            _isBadgesChanging = true;
            // TryGetQuest advances the rotation. With one active quest the id matches, nothing is
            // animated and only the model is refreshed below.
            if (TryGetQuest(out var toQuest) && _activeQuest.Id != toQuest.Id)
            {
                await ShowBadgeAsync(toQuest, false);
                await HideBadgeAsync(_activeQuest);
            }
            else if (toQuest == null)
            {
                await HideBadgeAsync(_activeQuest);
            }

            // Assigned after the awaits, so the old quest stays active until its badge has hidden.
            _activeQuest = toQuest;
            _isBadgesChanging = false;
        }

        private async Task HideBadgeAsync(QuestModel model)
        {
            var badge = _badgesMap[model.Id];
            await badge.ShowHideAnimationAsync();
            Canvas.RemoveChild(badge, ComponentRemoveMode.Destroy);
        }

        private Task<IQuestBadgeView> CreateQuestBadgeAsync(QuestModel model)
        {
            var badge = _badgeViewFactory.CreateQuestBadge(model);
            // Sized to the canvas before it is returned.
            badge.Scale(Canvas);
            return Task.FromResult(badge);
        }

        private bool TryGetQuest(out QuestModel model)
        {
            model = null;
            // Queried fresh on each call, so added or ended quests are seen on the next rotation.
            var quests = _questsRepository.GetCityActiveQuests(_bingoSession.City.Id).ToList();
            if (quests.Count > 0)
            {
                // Example: with 3 quests and index 2, it becomes 3, which is past 2, so it wraps
                // to 0. A shrunken list also wraps to 0.
                _currentIndex++;
                if (_currentIndex > quests.Count - 1)
                    _currentIndex = 0;

                model = quests[_currentIndex];
            }

            return model != null;
        }

        private async void ReloadBadges()
        {
            // Hiding first bumps the version and ends the old timers before the new ones start.
            HideBadges();
            await ShowBadgesAsync();
        }
    }
}
