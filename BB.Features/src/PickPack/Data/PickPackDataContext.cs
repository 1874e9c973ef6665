/*
 * Holds the current pick-pack minigame model for its scope and exposes read-only projections of
 * it. It also applies server responses to that model in place. Every property reads through
 * _model, so after UpdateMinigameModel they all reflect the new model, while SaveUpData, Source
 * and Config keep their values. Purchase results are merged card by card: each sticker is looked
 * up across all album stages, and its stage's progress is updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views;
using BB.Features.SaveUpGame;
using BB.Utils;

namespace BB.Features.PickPack.Data
{
    internal class PickPackDataContext : IPickPackDataContext
    {
        /// <summary>
        /// Not null-checked in the constructor; every property below dereferences it on access.
        /// </summary>
        private PickPackMinigameModel _model;

        public PickPackDataContext(PickPackMinigameModel model, SaveUpData saveUpData, SaveUpGameSource source)
        {
            SaveUpData = saveUpData;
            Source = source;
            _model = model;
        }

        public int Id => _model.Id;

        public int RecompletionNumber => _model.RecompletionNumber;

        public string ThemeName => _model.ThemeName;

        public int Balance => _model.Inventory.Points;

        public int MaxAvailablePackId => _model.MaxAvailablePackId;

        public IReadOnlyList<PackModelBase> Packs => _model.Packs;

        public IReadOnlyList<RewardModel> EventRewards => _model.Album.EventRewards;

        public IReadOnlyList<StageModel> Stages => _model.Album.Stages;

        public DateTime ExpirationDate => _model.ExpirationDate;

        public bool ShowInitialPopups => _model.ShowInitialPopups;
        
        public bool AlbumContainsNewStickers => _model.Album.Stages.Any(s => s.ContainsNewStickers);
        
        public SaveUpData SaveUpData { get; }
        public SaveUpGameSource Source { get; }

        public IReadOnlyList<FeatureModel> Features => _model.Features;

        public UiConfig Config { get; set; }

        /// <summary>
        /// Scans the stages in order and returns the first sticker whose dictionary holds the id,
        /// writing that stage's id to stageId. If no stage has the id, it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public StickerModel GetSticker(int stickerId, out int stageId)
        {
            foreach (StageModel stage in _model.Album.Stages)
            {
                if (stage.Stickers.TryGetValue(stickerId, out StickerModel sticker))
                {
                    stageId = stage.Id;
                    return sticker;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(stickerId));
        }

        public void UpdateMinigameModel(PickPackMinigameModel model)
        {
            _model = model;
        }

        public void IncreaseBalance(int amount)
        {
            // Adds to the stored points. With 100 points, IncreaseBalance(25) leaves 125, whereas
            // UpdateBalance(25) would leave 25.
            _model.Inventory.Points += amount;
        }

        public void UpdateAfterPurchase(BuyPackModel model)
        {
            // Points and packs are overwritten from the response before any card is processed. If
            // a card names a sticker missing from the album, GetSticker throws, but these two
            // changes are already applied.
            _model.Inventory.Points = model.Inventory.Points;
            _model.Packs = model.UpdatedPacks;
            foreach (StickerCardModel cardModel in model.Cards.OfType<StickerCardModel>())
            {
                StickerModel stickerModel = GetSticker(cardModel.StickerId, out int stageId);
                // A card that is not new leaves its sticker's flags as they are; only its stage
                // progress below is applied.
                if (cardModel.IsNew)
                {
                    stickerModel.IsCollected = true;
                    // we don't need to highlight stickers in album
                    // if the whole album is completed
                    stickerModel.IsNew = !model.IsAlbumCompleted;
                }

                StageModel stageModel = GetStage(stageId);
                UpdatedStageProgressModel updatedStageProgress = cardModel.UpdatedStageProgress;
                // A card without progress data leaves its stage unchanged. With progress data, a
                // stage reported as completed gets ShowCompleteAnimation set, and one not
                // completed has it cleared.
                if (updatedStageProgress != null)
                {
                    stageModel.IsCompleted = updatedStageProgress.IsCompleted;
                    stageModel.StickersCompletedCount = updatedStageProgress.CurrentValue;
                    // always show animation if the stage is completed
                    stageModel.ShowCompleteAnimation = updatedStageProgress.IsCompleted;
                }
            }
        }

        public StickerModel[] GetStickers(int stageId)
        {
            StageModel stageModel = GetStage(stageId);
            // The array's order follows the stickers dictionary's enumeration.
            return stageModel.Stickers.Values.ToArray(stageModel.Stickers.Count);
        }

        public void UpdateBalance(int newBalance)
        {
            _model.Inventory.Points = newBalance;
        }

        public void MarkAlbumAsViewed()
        {
            // Clears the completion animation on every stage and the new flag on every sticker,
            // including flags set earlier by UpdateAfterPurchase.
            foreach (StageModel stageModel in _model.Album.Stages)
            {
                stageModel.ShowCompleteAnimation = false;
                foreach (KeyValuePair<int, StickerModel> kv in stageModel.Stickers)
                    kv.Value.IsNew = false;
            }
        }

        public int GetRegularPackPrice(int packId)
        {
            // Only regular packs are searched, so an id belonging to another pack type throws just
            // like an unknown id.
            RegularPackModel pack = Packs
                .OfType<RegularPackModel>()
                .FirstOrDefault(p => p.Id == packId);

            if (pack == null) throw new ArgumentOutOfRangeException(nameof(packId));

            return pack.Price;
        }

        private StageModel GetStage(int stageId)
        {
            StageModel stageModel = Stages.FirstOrDefault(s => s.Id == stageId);
            if (stageModel == null) throw new ArgumentOutOfRangeException(nameof(stageId));
            return stageModel;
        }
    }
}
