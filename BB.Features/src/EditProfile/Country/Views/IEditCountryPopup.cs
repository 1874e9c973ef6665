/*
 * Internal country picker popup that yields a CountryModel and raises SetClicked with the chosen
 * country. Unlike the avatar popup, it exposes no grid size or supported list.
 */
namespace BB.Features.EditProfile.Country.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.EditProfile.Country.Models;
    using BB.Features.User.Models;
    using ContentSystem.Scenes;
    using System;

    internal interface IEditCountryPopup : IContentViewWithResult<CountryModel>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action Appeared;

        event Action<CountryModel> SetClicked;

        void SetDataModel(SelectCountryDataModel dataModel);
    }
}
