/*
 * Holds the latest gems cards state for the room and exposes it as a plug-in module with id
 * "reveal". Collect reads the reveal part of the module DTO, CollectMinigameResponse stores the
 * offered minigame cards, and reward events add to the balance. Every write to Balance raises
 * BalanceChanged. The constructor subscribes to the reward producer, and Dispose must be called to
 * unsubscribe.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.GemsCards;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    internal class GemsCardsInfoProvider : IModuleCollector, IGemsCardsInfoProvider
    {
        private readonly IGemsCardsItemsRewardsEventProducer _gemsCardsRewardsEventProducer;
        
        private int _balance;
        
        /// <summary>
        /// The empty default handler means the setter can invoke the event without a null check,
        /// even when nobody has subscribed.
        /// </summary>
        public event Action BalanceChanged = () => { };

        public GemsCardsInfoProvider(IGemsCardsItemsRewardsEventProducer gemsCardsRewardsEventProducer)
        {
            _gemsCardsRewardsEventProducer = gemsCardsRewardsEventProducer;
            _gemsCardsRewardsEventProducer.Changed += OnGemsRewardReceived;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var gemsCardsDto = modulesDto.reveal;
            // A null reveal section leaves the earlier models and balance as they were. The result
            // still reports the current state.
            if (gemsCardsDto != null)
            {
                InfoModel = gemsCardsDto.ToInfoModel();
                RoundModel = gemsCardsDto.ToRoundModel();

                Balance = gemsCardsDto.balance;
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public void CollectMinigameResponse(SelectGemsCardsMinigameResponse minigameResponse)
        {
            MiniGameModel = minigameResponse.ToMinigameModel();

            Balance = minigameResponse.balance;
        }

        public GemsCardsInfoModel InfoModel { get; private set; }
        public GemsCardsRoundModel RoundModel { get; private set; }
        public GemsCardsMiniGameModel MiniGameModel { get; private set; }

        public int Balance
        {
            get => _balance;
            set
            {
                _balance = value;
                BalanceChanged();
            }
        }
        
        /// <summary>
        /// This is false until a Collect call with a non-null reveal section, and also while hidden
        /// mode is on.
        /// </summary>
        public bool IsActive => InfoModel != null && !InfoModel.IsHiddenMode;
        /// <summary>
        /// Reading this before InfoModel is set throws a NullReferenceException.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public string Id => "reveal";
        public ModuleType Type => ModuleType.PlugIn;

        public void Dispose()
        {
            _gemsCardsRewardsEventProducer.Changed -= OnGemsRewardReceived;
        }
        
        private void OnGemsRewardReceived(long amount)
        {
            // The long amount is cast to int and added through the setter, so listeners get
            // BalanceChanged for each reward.
            Balance += (int)amount;
        }
    }
}
