using BB.Slots.Features.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views
{
	/// <summary>
	/// The frame of a collection item in the collection pick game.
	/// </summary>
	internal interface ICollectionGameItemFrameView : ICollectionItemFrameView
	{
	}
}
