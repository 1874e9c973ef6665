namespace BB.Slots.Features.PickGames.Common
{
	/// <summary>
	/// The server's data that starts a pick game.
	/// </summary>
	public interface IPickGameData
	{
	}
}
