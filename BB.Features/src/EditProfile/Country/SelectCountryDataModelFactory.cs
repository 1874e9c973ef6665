/*
 * Builds the data for the country picker. Each supplied country is wrapped in a view model, the
 * one matching the current country is marked checked and selected, and the list is packed together
 * with the row count.
 */
using System;
using System.Collections.Generic;
using BB.Features.EditProfile.Country.Models;
using BB.Features.User.Models;

namespace BB.Features.EditProfile.Country
{
    internal class SelectCountryDataModelFactory: ISelectCountryDataModelFactory
    {
        public SelectCountryDataModel Create(Int32 rowsCount, CountryModel current, IReadOnlyList<CountryModel> coutries) 
        {
            var countries = new List<SelectCountryViewModel>(coutries.Count + 1);
            foreach (var country in coutries)
            {
                var item = new SelectCountryViewModel() {
                    Country = country
                };

                // Countries are matched by Flag, not by reference. A null current leaves every
                // item unmarked.
                if (current != null && country.Flag == current.Flag) 
                {
                    item.IsChecked = true;
                    item.Selected = true;
                }

                countries.Add(item);
            }

            return new SelectCountryDataModel(rowsCount, countries.ToArray());
        }
    }
}
