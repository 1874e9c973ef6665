/*
 * Declares a cancellable popup that resolves with an ErrorPopupResult; WithCity takes a city name
 * and returns the popup, so calls can be chained.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Generic;

namespace BB.Features.City
{
    public interface IRoomTerminatePopup : IContentViewWithResult<ErrorPopupResult>, ICancallable
    {
        IRoomTerminatePopup WithCity(string city);
    }
}
