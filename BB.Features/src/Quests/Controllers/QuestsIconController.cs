/*
 * Shows the quests button only when quests exist and the new-quests badge has been shown or its
 * tutorial step completed, and hides it otherwise. Visibility is rechecked on start, on quest and
 * daily bonus updates, and when either countdown stops. While the button is shown, the quests
 * countdown runs to the earliest end time among active quests, so an expiry triggers a recheck. A
 * badge request shows the button with its badge. Clicking while the badge flag is set hides the
 * badge and completes the tutorial step.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Models;
using BB.Features.Quests.Models;
using BB.Features.Quests.Views;
using BB.Features.Events;
using BB.Features.Tutorial;
using BB.Features.Utils;
using BB.MonosyneExt;
using System;
using BB.Features.Tutorial.Steps;
using System.Linq;

namespace BB.Features.Quests.Controllers
{
    public class QuestsIconController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly QuestsEventAggregator _eventAggregator;
        private readonly IDailyBonusEventProducer _bonusEventProducer;
        private readonly IQuestsRepository _questsRepository;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly ICountdown _dailyBonusCountdown;

        /// <summary>
        /// Created in OnInitialize from the button view's frame pulse, so OnInitialize must run
        /// before OnStart.
        /// </summary>
        private Countdown _questsCountdown;
        private IQuestsButtonView _questsButtonView;
        /// <summary>
        /// Set when a badge request shows the badge and never cleared, so the button stays eligible
        /// for the rest of this controller's life.
        /// </summary>
        private bool _isNewBadgeVisible;

        public QuestsIconController(IUiFactory uiFactory, QuestsEventAggregator eventAggregator, IDailyBonusEventProducer bonusEventProducer, IQuestsRepository questsRepository, ITutorialFacade tutorialFacade, ICountdown dailyBonusCountdown)
        {
            _uiFactory = uiFactory;
            _eventAggregator = eventAggregator;
            _bonusEventProducer = bonusEventProducer;
            _questsRepository = questsRepository;
            _tutorialFacade = tutorialFacade;
            _dailyBonusCountdown = dailyBonusCountdown;
        }

        private bool IsQuestsVisible => _questsRepository.QuestsCount > 0;

        /// <summary>
        /// Until this is true the button stays hidden, even when quests exist.
        /// </summary>
        private bool IsNewBadgeShown => _isNewBadgeVisible || _tutorialFacade.IsStepCompleted(TutorialStepId.QuestsNewBadge);

        protected override void OnInitialize()
        {
            _questsButtonView = _uiFactory.Create<IQuestsButtonView>();
            _questsCountdown = new Countdown(_questsButtonView.FramePulse);
        }

        protected override void OnStart()
        {
            // Visibility is checked before subscribing, so the initial state does not wait for an
            // event.
            CheckQuestsButtonVisibility();
            _questsCountdown.Resume();
            _eventAggregator.QuestsUpdated.Subscribe(OnQuestsUpdate);
            _eventAggregator.QuestIconBadgeRequested.Subscribe(OnQuestIconBadgeRequested);
            _bonusEventProducer.Updated += OnBonusUpdated;
            _questsCountdown.Stopped += OnQuestsCountdownStopped;
            _dailyBonusCountdown.Stopped += OnDailyBonusCountdownStopped;
        }

        protected override void OnStop()
        {
            _eventAggregator.QuestsUpdated.Unsubscribe(OnQuestsUpdate);
            _eventAggregator.QuestIconBadgeRequested.Unsubscribe(OnQuestIconBadgeRequested);
            _bonusEventProducer.Updated -= OnBonusUpdated;
            _questsCountdown.Stopped -= OnQuestsCountdownStopped;
            _dailyBonusCountdown.Stopped -= OnDailyBonusCountdownStopped;
            // The countdown is stopped after its Stopped handler is removed, so any Stopped raised
            // by this call is not handled here.
            _questsCountdown.Stop();
            UnloadQuestsButton();
        }

        protected override void OnDispose()
        {
            _questsButtonView.Dispose();
            _questsCountdown.Dispose();
        }

        private void OnBonusUpdated(DailyBonusModel model)
        {
            CheckQuestsButtonVisibility();
        }

        private void OnQuestsUpdate()
        {
            CheckQuestsButtonVisibility();
        }

        private void OnQuestsCountdownStopped(TimeSpan time)
        {
            CheckQuestsButtonVisibility();
        }

        private void OnDailyBonusCountdownStopped(TimeSpan time)
        {
            CheckQuestsButtonVisibility();
        }

        private void OnShowQuestsClicked()
        {
            ShowQuestsPopup();
            TryHideNewBadge();
        }

        private void ShowQuestsPopup()
        {
            DispatchBubblingEvent(new OpenQuestsAsyncEvent());
        }

        private void CheckQuestsButtonVisibility()
        {
            // Both conditions are needed. For example, three quests with no badge shown yet and
            // the tutorial step incomplete still hide the button.
            if (IsQuestsVisible && IsNewBadgeShown)
            {
                ShowQuestsButton();
                SetUpdateTime();
            }
            else
            {
                HideQuestsButton();
            }
        }

        private async void ShowQuestsButton()
        {
            LoadQuestsButton();
            _questsButtonView.SetQuestsCount(_questsRepository.QuestsCount);
            await _questsButtonView.ShowAsync();
        }

        /// <summary>
        /// Async void: the controller may be stopped during the hide animation, so unloading
        /// happens only if it is still alive.
        /// </summary>
        private async void HideQuestsButton()
        {
            if (_questsButtonView.HasParent())
            {
                await _questsButtonView.HideAsync();
            }

            if (IsControllerAlive)
            {
                UnloadQuestsButton();
            }
        }

        private void LoadQuestsButton()
        {
            // The parent check keeps the click handler from being attached twice when the button
            // is shown repeatedly.
            if (!_questsButtonView.HasParent())
            {
                Canvas.AddChild(_questsButtonView);
                _questsButtonView.QuestsClicked += OnShowQuestsClicked;
            }
        }

        private void UnloadQuestsButton()
        {
            _questsButtonView.Default();
            Canvas.RemoveChild(_questsButtonView);
            _questsButtonView.QuestsClicked -= OnShowQuestsClicked;
        }

        /// <summary>
        /// A zero result means no active quest has an end time, so no countdown is started.
        /// </summary>
        private void SetUpdateTime()
        {
            var time = GetMinExpirationTime();
            if (time > 0L)
            {
                _questsCountdown.Start(time.ToDateTime());
            }
        }

        private long GetMinExpirationTime()
        {
            // Only quests with a positive end time count; for example, end times 0, 500 and 300
            // give 300.
            var expirationTimes = _questsRepository.GetActiveQuests().Where(q => q.EndTime > 0L);
            if (!expirationTimes.Any())
            {
                return 0L;
            }

            return expirationTimes.Min(e => e.EndTime);
        }

        private void OnQuestIconBadgeRequested()
        {
            TryShowNewBadge();
        }

        private void TryShowNewBadge()
        {
            // Acts only when quests exist and the badge is neither shown nor completed. Setting
            // the flag afterwards also makes later visibility checks pass.
            if (IsQuestsVisible && !IsNewBadgeShown)
            {
                ShowQuestsButton();
                SetUpdateTime();
                _questsButtonView.ShowNewBadge();
                _isNewBadgeVisible = true;
            }
        }

        private void TryHideNewBadge()
        {
            if (_isNewBadgeVisible)
            {
                _questsButtonView.HideNewBadge();
                _tutorialFacade.CompleteStep(TutorialStepId.QuestsNewBadge);
            }
        }
    }
}
