namespace BB.Bingo.RoomModules.Bee.MiniGame.Common
{
	/// <summary>
	/// Bee additional milestone emplacement enum.
	/// </summary>
	internal enum BeeAdditionalMilestoneEmplacement
	{
		/// <summary>
		/// Side where the additional milestone view is placed; passed to SetEmplacement.
		/// </summary>
		Left,
		Right,
	}
}
