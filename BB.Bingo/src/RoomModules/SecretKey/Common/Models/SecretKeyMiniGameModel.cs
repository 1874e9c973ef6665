/*
 * Carries read-only data for one secret-key mini-game: its internal view path, the full set of
 * pickable items, TimeLimitS, and separate arrays for lost and won items. All values are stored
 * exactly as passed to the constructor.
 */
namespace BB.Bingo.RoomModules.SecretKey.Common.Models
{
	internal class SecretKeyMiniGameModel
	{
		public SecretKeyMiniGameModel(string internalViewPath, SecretKeyPickableItemModel[] pickableItems, int timeLimitS, SecretKeyPickableItemModel[] lostPickableItems, SecretKeyPickableItemModel[] wonPickableItems)
		{
			this.InternalViewPath = internalViewPath;
			this.PickableItems = pickableItems;
			this.TimeLimitS = timeLimitS;
			this.LostPickableItems = lostPickableItems;
			this.WonPickableItems = wonPickableItems;
		}

		public readonly string InternalViewPath;

		public readonly SecretKeyPickableItemModel[] PickableItems;

		public readonly int TimeLimitS;

		public readonly SecretKeyPickableItemModel[] LostPickableItems;

		public readonly SecretKeyPickableItemModel[] WonPickableItems;
	}
}
