using BB.Assets;

namespace BB.Slots.Features.PickGames.Common.Views
{
	/// <summary>
	/// The background shown behind a pick game.
	/// </summary>
	internal interface IPickGameBackgroundView : IContentView
	{
	}
}
