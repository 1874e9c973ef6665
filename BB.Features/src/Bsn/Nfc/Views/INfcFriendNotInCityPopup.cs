using BB.Assets;
using BB.Features.City.Models;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Bsn.Nfc.Views
{
    using System;
    using BB.Controllers;
    using Core;

    /// <summary>
    /// Shown when a friend is not in a city; its result is the city chosen to join.
    /// </summary>
    public interface INfcFriendNotInCityPopup : IContentViewWithResult<CityModel>
    {
        event Action Shown;

        void SetFriendsName(string name);
        void SetCityToJoin(CityModel cityModel);
        /// <summary>
        /// One of these two content variants is chosen depending on whether the user may enter the
        /// room.
        /// </summary>
        void SetRoomIsAllowedToUserPopupContent();
        void SetRoomIsNotAllowedToUserPopupContent();
    }
}
