/*
 * Cancellable country selection popup with a Unit result. It raises CountrySelected when a country
 * is picked and ContinueClicked when the continue action is used.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.StaticData.Dto;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Passport.Popups.Country
{
	public interface IPassportSelectCountryPopup : IContentViewWithResult<Unit>, IContentView,
		IDisposableOwner, ICancallable
	{
		event Action<CountryDto> CountrySelected;

		event Action ContinueClicked;

		/// <summary>
		/// Takes the countries to list and returns an IPassportSelectCountryPopup, so setup calls
		/// can be chained.
		/// </summary>
		IPassportSelectCountryPopup WithCountries(IReadOnlyCollection<CountryDto> countries);

		void SetSelectedCountry(CountryDto country);
	}
}
