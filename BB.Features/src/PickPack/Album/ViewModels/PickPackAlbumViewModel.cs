/*
 * Stage view models for the album share one base that copies a StageModel's id, stickers, counts
 * and flags at construction. The top, middle and bottom tiers add nothing beyond the base.
 * Readonly fields stay fixed after that, while the settable properties can be changed afterwards
 * to reflect progress.
 */
namespace BB.Features.PickPack.Album.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using BB.Features.PickPack.Communication.Models;

#pragma warning disable SA1402 // File may only contain a single class
#pragma warning disable SA1649 // File name should match first type name

    internal class BottomStageViewModel : StageViewModelBase
    {
        public BottomStageViewModel(StageModel stage)
            : base(stage)
        {
        }
    }

    internal class MiddleStageViewModel : StageViewModelBase
    {
        public MiddleStageViewModel(StageModel stage)
            : base(stage)
        {
        }
    }

    internal abstract class StageViewModelBase
    {
        public readonly int Id;
        public readonly IReadOnlyList<StickerModel> Stickers;
        public readonly int CardsTotal;

        protected StageViewModelBase(StageModel stage)
        {
            this.Id = stage.Id;
            // ToArray snapshots the dictionary values, so later changes to the model's sticker map
            // do not show here.
            this.Stickers = stage.Stickers.Values.ToArray();
            this.CardsCollected = stage.StickersCompletedCount;
            this.CardsTotal = stage.StickersCount;
            this.Completed = stage.IsCompleted;
            this.ContainsNewStickers = stage.ContainsNewStickers;
            this.ShowCompleteAnimation = stage.ShowCompleteAnimation;
        }

        /// <summary>
        /// Starts from the model's completed count and is compared against the fixed CardsTotal,
        /// for example 3 of 8.
        /// </summary>
        public int CardsCollected { get; set; }

        public bool Completed { get; set; }

        /// <summary>
        /// This flag is not taken from the stage model and stays false until set.
        /// </summary>
        public bool ShowAlbumCompleteAnimation { get; set; }

        public bool ShowCompleteAnimation { get; set; }

        public bool ContainsNewStickers { get; set; }
    }

    internal class TopStageViewModel : StageViewModelBase
    {
        public TopStageViewModel(StageModel stage)
            : base(stage)
        {
        }
    }

#pragma warning restore SA1402 // File may only contain a single class
#pragma warning restore SA1649 // File name should match first type name
}
