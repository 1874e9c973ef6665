namespace BB.Bingo.RoomModules.Bee.ScrollableMap
{
	/// <summary>
	/// Bee scrollable map scroll direction.
	/// </summary>
	internal enum BeeScrollableMapScrollDirection
	{
		/// <summary>
		/// Forward is the zero value, so it is this enum's default for ScrollToProgressAsync.
		/// </summary>
		Forward,
		Backward,
	}
}
