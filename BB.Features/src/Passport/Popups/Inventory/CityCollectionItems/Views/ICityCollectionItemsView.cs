/*
 * Table view of city collection items grouped by tier tabs. It is set up through chained With
 * calls and reports tab, previous, next and back clicks as events.
 */
using System;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Models.Collections;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems.Views
{
	public interface ICityCollectionItemsView : ITableView, IContentView
	{
		/// <summary>
		/// Write-only. Setting it marks which tier tab is active.
		/// </summary>
		CityCollectionItemsType ActiveCollectionItemsType { set; }

		ICityCollectionItemsView WithCollectionSize(CollectionSize collectionSize);

		/// <summary>
		/// The two flags are separate, so either arrow can be shown without the other.
		/// </summary>
		ICityCollectionItemsView WithNavigationVisibility(Boolean isPreviousVisible, Boolean isNextVisible);

		event Action<CityCollectionItemsType> TabClicked;

		event Action PreviousClicked;

		event Action NextClicked;

		event Action BackClicked;
	}
}
