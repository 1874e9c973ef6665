/*
 * Describes the collectibles table view. It joins the content, disposal, item-table and
 * city-level-change contracts, and adds two parameterless events plus show, hide and disable calls
 * and a progress setter that takes total and collected counts.
 */
using System;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using ContentSystem.Scenes;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;

namespace BB.Bingo.RoomModules.Collectibles.Table.Views
{
	internal interface ICollectiblesTableView : IContentView, IDisposableOwner, IDisposable, ICollectionItemsTableView, INotifyCityLevelChanged
	{
		event Action ExpandButtonClicked;
		event Action TierSwitched;

		void Show();
		void Hide();
		void Disable();
		void SetProgress(int totalItems, int collectedItems);
	}
}
