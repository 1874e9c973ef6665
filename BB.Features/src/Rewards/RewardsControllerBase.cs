/*
 * Controller base that builds a rewards table view for one city level and keeps it on the canvas
 * while running. The view is created on initialize, added on start, removed on stop and disposed
 * on dispose. A CityLevelChangedEvent replaces the view with a freshly built one. Subclasses
 * choose the level through LevelInfo and can add extra credit rows through AddExtraCreditRewards.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Inventory.Events;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.MonosyneExt;
using System;
using Monosyne;
using Monosyne.Components;

namespace BB.Features.Rewards
{
    public abstract class RewardsControllerBase : ControllerBase
    {
        private readonly IRewardsTableViewFactory        _rewardsViewFactory;
        private readonly RewardsControllerParameters     _parameters;

        private readonly GameSession                    _gameSession;
        protected readonly  ICityFacade               CityFacade;

        private IRewardsTableView _view;

        protected abstract City.Models.CityLevelInfo LevelInfo { get; }

        protected RewardsControllerBase(IRewardsTableViewFactory rewardsViewFactory, Func<int, GameSession, ICityFacade> cityFacadeFactory ,
                                    GameSession gameSession, RewardsControllerParameters parameters)
        {
            _rewardsViewFactory = rewardsViewFactory;

            _parameters = parameters;
            _gameSession = gameSession;
            // The city facade is created once for CityId, before any view is built, so LevelInfo
            // in subclasses can use it from the first build onward.
            CityFacade  = cityFacadeFactory(parameters.CityId, _gameSession);
        }

        protected IRewardsTableView RewardsTableView => _view;

        protected override void OnInitialize()
        {
            CreateAndInitView();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.DisposeIfNotNull();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // On a level change the old view is removed and disposed, then a new one is built from
            // the current LevelInfo and added; the event is still passed to the base handler
            // afterwards.
            if (e is CityLevelChangedEvent)
            {
                Canvas.RemoveChild(_view, ComponentRemoveMode.WithDisposal);

                CreateAndInitView();

                Canvas.AddChild(_view);
            }

            return base.HandleEvent(e);
        }

        private void CreateAndInitView()
        {
            // The view is sized to the canvas bounds and takes reward size, alignment and per-type
            // text modes from the parameters; rewards are added only after creation because
            // AddRewards writes into _view.
            _view = _rewardsViewFactory.Create(Canvas.BoundingRect.Size(), _parameters.RewardSize, 
                _parameters.HorizontalRewardsAlignMode, _parameters.VerticalRewardsAlignMode, _parameters.TextModesSettings);
            AddRewards();
        }

        protected virtual void AddExtraCreditRewards(IRewardsTableView rewardsView) { }
        /// <summary>
        /// Adds rows in a fixed order: credits, daily credits, subclass extras, daily coins, coins,
        /// frame, then dauber, each only when the level has that reward.
        /// </summary>
        private void AddRewards()
        {
            if (LevelInfo.TryGetReward(RewardType.Credits, out var creditsReward))
            {
                _view.AddCredits(creditsReward.Amount);
            }

            if (LevelInfo.TryGetReward(RewardType.DailyCredits, out var dailyCredits))
            {
                _view.AddDailyCredits(dailyCredits.Amount);
            }
            
            AddExtraCreditRewards(_view);

            if (LevelInfo.TryGetReward(RewardType.DailyCoins, out var dailyCoinsReward))
            {
                _view.AddDailyCoins(dailyCoinsReward.Amount);
            }

            if (LevelInfo.TryGetReward(RewardType.Coins, out var coinsReward))
            {
                _view.AddCoins(coinsReward.Amount);
            }

            if (LevelInfo.TryGetReward(RewardType.Frame, out var frameReward))
            {
                var id = frameReward.ItemId;

                // A frame the player already owns is shown only when ShowOwn is set; daubers
                // follow the same rule and are drawn in the default dauber colour.
                if (_parameters.ShowOwn || !_gameSession.GameInfo.Frames.Contains(id))
                {
                    _view.AddAvatarFrame(id);
                }
            }

            if (LevelInfo.TryGetReward(RewardType.Dauber, out var dauberReward))
            {
                var id = dauberReward.ItemId;

                if (_parameters.ShowOwn || !_gameSession.GameInfo.Daubers.Contains(id))
                {
                    _view.AddDauber(id, RewardsConstants.DefaultDauberColor);
                }
            }
        }
    }
}
