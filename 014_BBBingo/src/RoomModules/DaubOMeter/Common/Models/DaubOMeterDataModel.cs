namespace BB.Bingo.RoomModules.DaubOMeter.Common.Models
{
	/// <summary>
	/// The daub-o-meter's round start data as the room service delivers it.
	/// </summary>
	public class DaubOMeterDataModel
	{
	}
}
