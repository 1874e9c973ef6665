/*
 * Converted result of a successful pack purchase: the revealed cards, album and stage rewards, the
 * new inventory, the pack lists before and after, the highest pack id now available, and
 * recompletion data. Every field is readonly and the constructor stores each argument as given.
 * CardModelBase is the common root of the revealed cards and fixes each card's type when it is
 * built. A consumer can therefore branch on Type before casting to RewardCardModel or
 * StickerCardModel.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.Features.PickPack.Communication.Models.Pack;

namespace BB.Features.PickPack.Communication.Models
{
	internal class BuyPackModel
	{
		public readonly int MaxAvailablePackId;
		public readonly bool IsAlbumCompleted;
		public readonly IReadOnlyList<CardModelBase> Cards;
		public readonly ProcessedRewardsModel AlbumRewards;
		public readonly StageRewardsModel[] StageRewards;
		public readonly InventoryModel Inventory;
		public readonly IReadOnlyList<PackModelBase> UpdatedPacks;
		public readonly IReadOnlyList<PackModelBase> InitialPacks;
		public readonly RecompletionModel RecompletionData;

		public BuyPackModel(
			int maxAvailablePackId,
			bool isAlbumCompleted,
			IReadOnlyList<CardModelBase> cards,
			ProcessedRewardsModel albumRewards,
			StageRewardsModel[] stageRewards,
			InventoryModel inventory,
			IReadOnlyList<PackModelBase> updatedPacks,
			IReadOnlyList<PackModelBase> initialPacks,
			RecompletionModel recompletionData)
		{
			MaxAvailablePackId = maxAvailablePackId;
			RecompletionData = recompletionData;
			IsAlbumCompleted = isAlbumCompleted;
			Cards = cards;
			AlbumRewards = albumRewards;
			StageRewards = stageRewards;
			Inventory = inventory;
			UpdatedPacks = updatedPacks;
			InitialPacks = initialPacks;
		}
	}
	
	internal abstract class CardModelBase
	{
		public CardType Type { get; }

		/// <summary>
		/// Protected, so only subclasses create cards, and each passes its own fixed type.
		/// </summary>
		protected CardModelBase(CardType type)
		{
			Type = type;
		}
	}
}
