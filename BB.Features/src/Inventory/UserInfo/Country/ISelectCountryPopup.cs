/*
 * A popup yielding Unit and implementing ICancallable. WithCountries returns the popup for
 * chaining, SetSelectedCountry marks a choice, and the CountrySelected and ContinueClicked events
 * report user actions.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.StaticData.Dto;
using Monosyne;

namespace BB.Features.Inventory.UserInfo.Country
{
    public interface ISelectCountryPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<CountryDto> CountrySelected;

        event Action ContinueClicked;

        ISelectCountryPopup WithCountries(IReadOnlyCollection<CountryDto> countries);

        void SetSelectedCountry(CountryDto country);
    }
}
