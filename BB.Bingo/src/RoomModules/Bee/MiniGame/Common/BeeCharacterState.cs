namespace BB.Bingo.RoomModules.Bee.MiniGame.Common
{
	/// <summary>
	/// Bee character state.
	/// </summary>
	internal enum BeeCharacterState
	{
		/// <summary>
		/// Init is the zero value, so an unset State reads as Init.
		/// </summary>
		Init,
		Idle,
		MoveUp,
		MoveDown,
		Push,
		Jump,
		Rotate,
		Stay
	}
}
