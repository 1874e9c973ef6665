/*
 * Paged table view of city postcards. CityTab is write-only, and TabClicked reports the tab that
 * was picked.
 */
using System;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Passport.Common;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards.Views
{
	public interface IPassportCityPostcardsView : IPaginalView, ITableView, IContentView
	{
		CityTab CityTab { set; }

		event Action<CityTab> TabClicked;
	}
}
