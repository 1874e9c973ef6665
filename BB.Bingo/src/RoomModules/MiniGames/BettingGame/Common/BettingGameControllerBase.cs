using System;
using System.Linq;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.ErrorHandling;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Communication;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.ProcessAchievements;
using BB.Features.Resources;
using BB.Features.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common
{
    /// <summary>
    /// A betting mini game (monkey, mole): one bet button per bet, the chosen bet's prizes shown by
    /// position; a step pays the bet through the server, plays one of the view's step animations,
    /// picked by the game's animation weights, and shows the prize it won.
    /// </summary>
    internal abstract class BettingGameControllerBase<TView> : AbstractMiniGameController<TView>
        where TView : class, IBettingGameView
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICitiesToCheckInventoryFacade _citiesToCheckInventoryFacade;
        private readonly Random _random = new Random();

        private IBettingGameBetButtonView[] _betButtons = new IBettingGameBetButtonView[0];
        private bool _isStepRunning;

        protected BettingGameControllerBase(MiniGameModel model, IBingoSession session, IMiniGameApi api,
            IUiFactory uiFactory, ICreateResourceCommand createCommand, IRewardsManager rewardsManager,
            BingoEventAggregator aggregator, IMiniGamePathProvider miniGamePathProvider,
            ICitiesToCheckInventoryFacade citiesToCheckInventoryFacade,
            Func<INetworkExecutionStrategyBuilder> strategyFactory)
            : base(model, session, api, createCommand, rewardsManager, aggregator, miniGamePathProvider, strategyFactory)
        {
            _uiFactory = uiFactory;
            _citiesToCheckInventoryFacade = citiesToCheckInventoryFacade;
        }

        /// <summary>
        /// The game's assets are in the bundle named by its skin.
        /// </summary>
        protected override string BundleId => Model.Skin;

        protected override void OnInitialize()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override void StartInternal()
        {
            _betButtons = Model.Bets.Select(CreateBetButton).ToArray();
            View.AssignBetButtons(_betButtons);

            // One reward view a prize position, enough for the bet with the most prizes.
            var positions = Model.Bets.Max(b => b.Prizes.Length);
            for (var i = 0; i < positions; i++)
            {
                View.AssignReward(i, _uiFactory.Create<IBettingGameRewardView>(GetObjectPath("reward")));
            }

            View.AssignFlyingReward(_uiFactory.Create<IBettingGameRewardView>(GetObjectPath("reward")));

            View.BetSelected += OnBetSelected;
            View.StepButton.Clicked += OnStepClicked;

            CurrentBet = Model.Bets[0];

            View.PlayStartAnimationAsync(StopToken);
        }

        protected override void StopInternal()
        {
            View.BetSelected -= OnBetSelected;
            View.StepButton.Clicked -= OnStepClicked;
        }

        protected override void OnBetChanged(MiniGameBetModel bet)
        {
            foreach (var button in _betButtons)
            {
                button.ToggleChecked(button.Model == bet);
            }

            for (var i = 0; i < bet.Prizes.Length; i++)
            {
                View.ConfigureReward(i, bet.Prizes[i]);
            }
        }

        private IBettingGameBetButtonView CreateBetButton(MiniGameBetModel bet)
        {
            var button = _uiFactory.Create<IBettingGameBetButtonView>(GetObjectPath("bet_button"));
            button.Configure(bet);
            return button;
        }

        /// <summary>
        /// The bet changes only while betting is open and no step runs.
        /// </summary>
        private void OnBetSelected(MiniGameBetModel bet)
        {
            if (IsBettingClosed || _isStepRunning)
            {
                return;
            }

            CurrentBet = bet;
        }

        private async void OnStepClicked()
        {
            if (IsBettingClosed || _isStepRunning || !CheckBalance())
            {
                return;
            }

            _isStepRunning = true;
            View.ToggleControls(false);

            var result = await PerformStepAsync(StopToken);

            // A failed step has already completed the game.
            if (!result.IsCompleted || !IsControllerAlive)
            {
                return;
            }

            var hasReward = TryResolveStepReward(result.Result, out var reward);
            var position = hasReward ? Array.FindIndex(CurrentBet.Prizes, p => p.Type == reward.Type) : -1;

            await View.PlayStepAnimationAsync(PickAnimationName(), position, hasReward ? reward : null, StopToken);

            // A won item changes the city's inventory, which the achievements check.
            if (hasReward && (reward.Type == RewardType.Item || reward.Type == RewardType.CollectionItem))
            {
                _citiesToCheckInventoryFacade.Add(Session.City.Id);
            }

            _isStepRunning = false;
            View.ToggleControls(!IsBettingClosed);
        }

        /// <summary>
        /// Picks one of the view's step animations by the game's weights; names without a weight
        /// are never picked, and with no weighted name the first one plays.
        /// </summary>
        private string PickAnimationName()
        {
            var weighted = View.AnimationNames
                .Where(n => Model.AnimationWeights.ContainsKey(n) && Model.AnimationWeights[n] > 0)
                .ToArray();

            if (weighted.Length == 0)
            {
                return View.AnimationNames.FirstOrDefault() ?? MiniGameConstants.DefaultSubstituteName;
            }

            var roll = _random.Next(weighted.Sum(n => Model.AnimationWeights[n]));
            foreach (var name in weighted)
            {
                roll -= Model.AnimationWeights[name];
                if (roll < 0)
                {
                    return name;
                }
            }

            return weighted[weighted.Length - 1];
        }
    }
}
