/*
 * Gems cards module state: info, round and mini-game models, plus a settable gem balance with a
 * BalanceChanged event. CollectMinigameResponse hands a select-minigame response to the provider.
 */
using System;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using Monosyne;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.GemsCards.Common
{
    interface IGemsCardsInfoProvider: IModuleInfoProvider, ISkinInfoProvider
    {
        event Action BalanceChanged;

        GemsCardsInfoModel InfoModel { get; }
        GemsCardsRoundModel RoundModel { get; }
        int Balance { get; set; }
        GemsCardsMiniGameModel MiniGameModel { get; }

        void CollectMinigameResponse(SelectGemsCardsMinigameResponse minigameResponse);
    }
}
