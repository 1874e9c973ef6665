/*
 * Holds the client-side state of one pick-pack instance: id, balance, packs, stages, rewards,
 * expiration and UI config. Its mutators apply a minigame model, a purchase model, a new balance
 * or local changes such as viewing the album. Config is the only settable property.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views;
using BB.Features.SaveUpGame;

namespace BB.Features.PickPack.Data
{
    internal interface IPickPackDataContext
    {
        int Id { get; }
        int RecompletionNumber { get; }
        string ThemeName { get; }
        int Balance { get; }
        int MaxAvailablePackId { get; }
        IReadOnlyList<PackModelBase> Packs { get; }
        IReadOnlyList<RewardModel> EventRewards { get; }
        DateTime ExpirationDate { get; }
        bool ShowInitialPopups { get; }
        bool AlbumContainsNewStickers { get; }
        IReadOnlyList<StageModel> Stages { get; }
        UiConfig Config { get; set; }
        SaveUpData SaveUpData { get; }
        SaveUpGameSource Source { get; }
        IReadOnlyList<FeatureModel> Features { get; }

        /// <summary>
        /// IncreaseBalance takes an amount to add, while UpdateBalance takes the new balance as its
        /// parameter.
        /// </summary>
        void IncreaseBalance(int amount);
        void UpdateMinigameModel(PickPackMinigameModel model);
        void UpdateAfterPurchase(BuyPackModel model);
        void UpdateBalance(int newBalance);
        void MarkAlbumAsViewed();
        int GetRegularPackPrice(int packId);
        /// <summary>
        /// Returns the sticker and reports, through the out parameter, the stage that holds it;
        /// per-stage views need that stage id.
        /// </summary>
        StickerModel GetSticker(int stickerId, out int stageId);
        StickerModel[] GetStickers(int stageId);
    }
}
