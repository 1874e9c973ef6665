using BB.Bingo.Common.Models.Mods.DaubOMeter;

namespace BB.Bingo.RoomModules.DaubOMeter.Common.Models
{
	/// <summary>
	/// The daub-o-meter's round start data as the room service delivers it.
	/// </summary>
	public class DaubOMeterDataModel
	{
		public int tier;
		public int progress;
		/// <summary>
		/// The progress a daub of a meter cell adds, and the one a super symbol cell adds.
		/// </summary>
		public int multiplier;
		public int superMultiplier;
		public DaubOMeterTierModel currentTier;
		public DaubOMeterTierModel nextTier;

		public DaubOMeterDataModel()
		{
		}

		public DaubOMeterDataModel(DaubOMeterDataModel model)
		{
			tier = model.tier;
			progress = model.progress;
			multiplier = model.multiplier;
			superMultiplier = model.superMultiplier;
			currentTier = model.currentTier;
			nextTier = model.nextTier;
		}

		public int GetMultiplier(bool forSuperSymbol)
		{
			return forSuperSymbol ? superMultiplier : multiplier;
		}
	}
}
