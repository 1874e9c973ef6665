/*
 * Immutable meta challenge reward option holding an id, an item type and a point value as passed
 * in.
 */
using BB.Features.MetaChallenge.Common.Communication.Model;

namespace BB.Features.Models.Rewards
{
	public class MetaChallengeOptionsModel
	{
		public readonly int Id;
		public readonly MetaChallengeItemType ItemType;
		public readonly int Points;
		
		public MetaChallengeOptionsModel(int id, MetaChallengeItemType itemType, int points)
		{
			Id = id;
			ItemType = itemType;
			Points = points;
		}
	}
}
