namespace BB.Features.Piggy.Common.Data
{
	public enum PiggySource
	{
		/// <summary>
		/// Undefined is 0, the default when no source is given.
		/// </summary>
		Undefined,
		Lobby,
		City,
		// The piggy opened from the bingo room (BB.Bingo RoomModules/Piggy): a source of its own.
		Game
	}
}
