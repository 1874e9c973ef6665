/*
 * Describes the cards rack view, which stacks the content, disposal, item-table, city-level and
 * collection-pass indication contracts. It exposes its cards ButtonNode directly rather than
 * raising a click event, and adds show, hide and disable calls plus a setter for total and
 * collected progress.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Features.CollectionPass.Indication.Views;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards.Views
{
	internal interface ICollectionRackView : IContentView, IDisposableOwner, IDisposable, ICollectionItemsTableView, INotifyCityLevelChanged, ICollectionPassIndicationView
	{
		ButtonNode CardsBtn { get; }
		
		void Show();
		void Hide();
		void Disable();
		void SetCollectionProgress(int total, int collected);
	}
}
