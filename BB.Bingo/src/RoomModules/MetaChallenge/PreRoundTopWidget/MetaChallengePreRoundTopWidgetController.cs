/*
 * Shows the meta challenge progress widget at the top of the room before a round. It loads the
 * view asynchronously, fills it from the info provider's models and then keeps it current from the
 * challenge event producer. Buying cards disables the widget's button, even if the purchase
 * happens while the view is still loading. Clicking the widget opens the meta challenge unless it
 * has expired. OnStop undoes the subscriptions and releases the view.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views;
using BB.Controllers;
using BB.Features.MetaChallenge.Common;
using BB.Features.Rewards.Command;
using BB.Features.Views.Components;
using BB.Utils;

namespace BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget
{
    internal class MetaChallengePreRoundTopWidgetController : ControllerBase
    {
        private readonly IMetaChallengeViewsFactory _metaChallengeViewsFactory;
        private readonly IMetaChallengeModuleInfoProvider _metaChallengeModuleInfoProvider;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IMetaChallengeEventProducer _metaChallengeEventProducer;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private IMetaChallengePreRoundTopWidgetView _preRoundTopWidgetView;
        /// <summary>
        /// Remembers a purchase made before the view exists, so OnStart can disable the freshly
        /// loaded view.
        /// </summary>
        private bool _isCardsBought;

        public override bool HasFastInitialization => true;

        public MetaChallengePreRoundTopWidgetController(
            IMetaChallengeViewsFactory metaChallengeViewsFactory,
            IMetaChallengeModuleInfoProvider metaChallengeModuleInfoProvider,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IOpenMetaChallengeCommand openMetaChallengeCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IMetaChallengeEventProducer metaChallengeEventProducer,
            BingoEventAggregator bingoEventAggregator)
        {
            _metaChallengeViewsFactory = metaChallengeViewsFactory;
            _metaChallengeModuleInfoProvider = metaChallengeModuleInfoProvider;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _openMetaChallengeCommand = openMetaChallengeCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _metaChallengeEventProducer = metaChallengeEventProducer;
            _bingoEventAggregator = bingoEventAggregator;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Subscribing before the await ensures that a purchase during view loading is not
            // missed.
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            var result = await _metaChallengeViewsFactory.CreatePreRoundTopWidgetViewAsync(StopToken);
            // If the controller stopped while the view was loading, the loaded result is disposed
            // here because it will never be shown.
            if (IsControllerDead || result.IsCancelled)
            {
                result.DisposeIfCompleted();
                return;
            }

            _preRoundTopWidgetView = result.Result;
            _preRoundTopWidgetView.SetBalance(_metaChallengeModuleInfoProvider.InfoModel.MetaChallengeTotalPoints);
            _preRoundTopWidgetView.SetProgress(_metaChallengeModuleInfoProvider.RoundInfoModel.Progress);
            _preRoundTopWidgetView.SetRoundInfo(
                _metaChallengeModuleInfoProvider.RoundInfoModel.CurrentRound,
                _metaChallengeModuleInfoProvider.RoundInfoModel.MaxRound);
            _preRoundTopWidgetView.TimerComponent.StartTimer(_metaChallengeModuleInfoProvider.InfoModel.ExpirationDate);

            // This applies a purchase recorded by OnCardsBuying while the view was still null.
            if (_isCardsBought)
            {
                _preRoundTopWidgetView.DisableWidget();
            }

            // Each await can outlive the controller, so IsControllerDead is checked after every
            // await before the view is touched again.
            await _setupRewardsComponentCommand.ExecuteAsync(
                _preRoundTopWidgetView.RoundRewardComponent,
                _metaChallengeModuleInfoProvider.RoundInfoModel.CurrentRewards,
                StopToken);
            if (IsControllerDead)
                return;

            // On the last round the final rewards panel is switched to its last-round text and no
            // final rewards are loaded. For example, round 5 of 5 shows that text, while round 3
            // of 5 loads FinalRewards.
            if (_metaChallengeModuleInfoProvider.RoundInfoModel.CurrentRound ==
                _metaChallengeModuleInfoProvider.RoundInfoModel.MaxRound)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }
            else
            {
                _preRoundTopWidgetView.ShowFinalRewards();
                await _setupRewardsComponentCommand.ExecuteAsync(
                    _preRoundTopWidgetView.FinalRewardComponent,
                    _metaChallengeModuleInfoProvider.RoundInfoModel.FinalRewards,
                    StopToken);
                if (IsControllerDead)
                    return;
            }

            // Producer events are subscribed only after the view is fully set up. This is why the
            // handlers below use _preRoundTopWidgetView without a null check.
            _preRoundTopWidgetView.Clicked += OnPreRoundTopWidgetClicked;
            _metaChallengeEventProducer.RoundCompleted += OnRoundCompleted;
            _metaChallengeEventProducer.ProgressChanged += OnProgressChanged;
            _metaChallengeEventProducer.EventCompleted += OnEventCompleted;
            _metaChallengeEventProducer.BalanceChanged += OnBalanceChanged;

            Canvas.AddChild(_preRoundTopWidgetView);
        }

        /// <summary>
        /// CardsBuying is always unsubscribed. The view-related cleanup runs only if loading got
        /// far enough to assign the view.
        /// </summary>
        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            if (_preRoundTopWidgetView != null)
            {
                _preRoundTopWidgetView.Clicked -= OnPreRoundTopWidgetClicked;
                _metaChallengeEventProducer.RoundCompleted -= OnRoundCompleted;
                _metaChallengeEventProducer.ProgressChanged -= OnProgressChanged;
                _metaChallengeEventProducer.EventCompleted -= OnEventCompleted;
                _metaChallengeEventProducer.BalanceChanged -= OnBalanceChanged;

                Canvas.RemoveChild(_preRoundTopWidgetView);
                _preRoundTopWidgetView.Dispose();
                _preRoundTopWidgetView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Opens the meta challenge from the room widget. The background music handle is held for
        /// the whole await and disposed when the command finishes or throws.
        /// </summary>
        private async void OnPreRoundTopWidgetClicked()
        {
            // An expired challenge ignores clicks. A challenge without an expiration never counts
            // as expired.
            if (_metaChallengeModuleInfoProvider.InfoModel.IsExpired)
                return;

            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openMetaChallengeCommand.ExecuteAsync(
                    this,
                    _metaChallengeModuleInfoProvider.InfoModel.MetaChallengeId,
                    MetaChallengeType.Challenge,
                    Features.MetaChallenge.Common.Analytics.OpenMetaChallengeSource.RoomWidget,
                    ViewContext);
            }
        }

        /// <summary>
        /// Updates the round counter and current rewards from the pushed model. When the new round
        /// is the last one, it switches to the last-round state.
        /// </summary>
        private async void OnRoundCompleted(Features.MetaChallenge.Common.Communication.Model.MetaChallengeRoundModel roundModel)
        {
            _preRoundTopWidgetView.SetRoundInfo(roundModel.CurrentRound, roundModel.MaxRound);

            await _setupRewardsComponentCommand.ExecuteAsync(
                _preRoundTopWidgetView.RoundRewardComponent,
                roundModel.CurrentRewards,
                StopToken);
            if (IsControllerDead)
                return;

            if (roundModel.CurrentRound == roundModel.MaxRound)
            {
                _preRoundTopWidgetView.ShowLastRound();
            }
        }

        /// <summary>
        /// The event's final rewards replace the last-round text that ShowLastRound may have set
        /// earlier.
        /// </summary>
        private async void OnEventCompleted(IReadOnlyList<Features.Models.Rewards.RewardModel> rewards)
        {
            _preRoundTopWidgetView.ShowFinalRewards();
            await _setupRewardsComponentCommand.ExecuteAsync(
                _preRoundTopWidgetView.FinalRewardComponent,
                rewards,
                StopToken);
        }

        private void OnProgressChanged(int value)
        {
            _preRoundTopWidgetView.SetProgress(value);
        }

        private void OnBalanceChanged(int balance)
        {
            _preRoundTopWidgetView.SetBalance(balance);
        }

        /// <summary>
        /// The flag is set even when the view is not yet loaded. The null-conditional call covers
        /// that case, and OnStart applies the flag later.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            _isCardsBought = true;
            _preRoundTopWidgetView?.DisableWidget();
        }
    }
}
