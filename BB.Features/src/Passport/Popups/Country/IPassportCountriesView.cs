/*
 * Content view that is given a collection of countries and can mark one of them as selected. It
 * raises CountrySelected with the CountryDto the user picks, and it owns disposables.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Communication.StaticData.Dto;
using ContentSystem.Scenes;

namespace BB.Features.Passport.Popups.Country
{
	public interface IPassportCountriesView : IContentView, IDisposableOwner
	{
		event Action<CountryDto> CountrySelected;

		void AddCountries(IReadOnlyCollection<CountryDto> countries);

		void SetSelectedCountry(CountryDto country);
	}
}
