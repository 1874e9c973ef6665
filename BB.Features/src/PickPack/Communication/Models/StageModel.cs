/*
 * One album stage: its stickers keyed by id, its rewards, and mutable completion and animation
 * state. StickersCount is the dictionary's count, so it counts distinct sticker ids.
 * ContainsNewStickers scans every sticker each time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Dtos.GetData;

namespace BB.Features.PickPack.Communication.Models
{
	internal class StageModel
	{
		public readonly int Id;
		public readonly IReadOnlyDictionary<int, StickerModel> Stickers;
		public readonly IReadOnlyList<RewardModel> Rewards;

		public bool IsCompleted { get; set; }
		public bool ShowCompleteAnimation { get; set; }
		public int StickersCompletedCount { get; set; }
		public int StickersCount => Stickers.Count;
		public bool ContainsNewStickers => Stickers.Values.Any(s => s.IsNew);
	
		public StageModel(
			int id,
			int stickersCompletedCount,
			bool isCompleted,
			bool showCompleteAnimation,
			IReadOnlyList<StickerModel> stickers,
			IReadOnlyList<RewardModel> rewards)
		{
			Id = id;
			IsCompleted = isCompleted;
			// ToDictionary throws when the list is null or repeats an id, so stickers with ids 3,
			// 5 and 3 make construction fail.
			Stickers = stickers.ToDictionary(s => s.Id, s => s);
			Rewards = rewards;
			StickersCompletedCount = stickersCompletedCount;
			ShowCompleteAnimation = showCompleteAnimation;
		}
	}
}
