/*
 * The room locked popup: a cancellable view that returns a room locked result and is fed a
 * write-only postcard URI and city names.
 */
using BB.Controllers;
using BB.Assets;

namespace BB.Features.Postcard.Views
{
    public interface IRoomLockedPopup : IContentViewWithResult<RoomLockedPopupResult>, ICancallable
    {
        string PostcardUri { set; }
        string ContinuePlayCityName { set; }
        string RequiredCityName { set; }
    }
}
