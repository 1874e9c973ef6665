/*
 * Revealed sticker card, with its type fixed to Sticker. It carries the sticker id, the new and
 * joker flags, and the duplicates pack and stage progress it updated. The constructor takes
 * stickerId last.
 */
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views.Cards;

namespace BB.Features.PickPack.Communication.Models
{
	internal class StickerCardModel : CardModelBase
	{
		public readonly bool IsNew;
		public readonly bool IsJoker;
		public readonly int StickerId;
		public readonly UpdatedDuplicatesPackModel UpdatedDuplicatePack;
		public readonly UpdatedStageProgressModel UpdatedStageProgress;

		public StickerCardModel(bool isNew, bool isJoker, UpdatedDuplicatesPackModel updatedDuplicatePack,
								UpdatedStageProgressModel updatedStageProgress, int stickerId) : base(CardType.Sticker)
		{
			IsNew = isNew;
			IsJoker = isJoker;
			StickerId = stickerId;
			UpdatedDuplicatePack = updatedDuplicatePack;
			UpdatedStageProgress = updatedStageProgress;
		}

		/// <summary>
		/// The view depends only on IsNew: a new sticker gets New and any other gets Duplicate,
		/// even when IsJoker is true.
		/// </summary>
		public StickerCardViewType ViewType => IsNew ? StickerCardViewType.New : StickerCardViewType.Duplicate;
	}
}
