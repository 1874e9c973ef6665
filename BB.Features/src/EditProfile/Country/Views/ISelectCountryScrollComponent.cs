/*
 * Country scroll list whose Selected event has no payload, so handlers read the choice from
 * SelectedCountry.
 */
namespace BB.Features.EditProfile.Country.Views
{
    using BB.Features.EditProfile.Country.Models;
    using System;

    internal interface ISelectCountryScrollComponent : IDisposable
    {
        event Action Selected;

        SelectCountryViewModel SelectedCountry { get; }

        void SetDataModel(SelectCountryDataModel dataModel);
    }
}
