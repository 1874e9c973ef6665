/*
 * Builds the country picker model from a row count, the current country and the country list;
 * unlike the avatar factory, it takes no column count.
 */
namespace BB.Features.EditProfile.Country
{
    using BB.Features.EditProfile.Country.Models;
    using System.Collections.Generic;
    using BB.Features.User.Models;

    internal interface ISelectCountryDataModelFactory
    {
        SelectCountryDataModel Create(int rowsCount, CountryModel current, IReadOnlyList<CountryModel> coutries);
    }
}
