/*
 * A content view that lists read-only CountryDto entries, marks one as selected, and raises
 * CountrySelected with the chosen DTO.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.Inventory.UserInfo.Country
{
    public interface ICountriesView : IContentView
    {
        event Action<CountryDto> CountrySelected;

        void AddCountries(IReadOnlyCollection<CountryDto> countries);

        void SetSelectedCountry(CountryDto country);
    }
}
