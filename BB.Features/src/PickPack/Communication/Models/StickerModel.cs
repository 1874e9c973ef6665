/*
 * One album sticker. Its id, rarity, name and description are fixed, while the collected and new
 * flags can change during its life. StageModel keys its dictionary by Id and reads IsNew for
 * ContainsNewStickers.
 */
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Dtos.GetData;

namespace BB.Features.PickPack.Communication.Models
{
	internal class StickerModel
	{
		public readonly int Id;
		public readonly int Rarity;
		public readonly string Name;
		public readonly string Description;

		public bool IsCollected { get; set; }
		public bool IsNew { get; set; }

		public StickerModel(int id,
							bool isCollected,
							int rarity,
							string name,
							string description,
							bool isNew)
		{
			Id = id;
			IsCollected = isCollected;
			Rarity = rarity;
			Name = name;
			Description = description;
			IsNew = isNew;
		}
	}
}
