/*
 * Cancellable popup with a bool result, put into info mode by AsInfo or go-to-lobby mode by
 * AsGoToLobby.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Chef.External.Announcements.StartCooking
{
    internal interface IChefStartCookingPopup : IContentViewWithResult<bool>, ICancallable
    {
        void AsInfo();
        void AsGoToLobby();
    }
}
