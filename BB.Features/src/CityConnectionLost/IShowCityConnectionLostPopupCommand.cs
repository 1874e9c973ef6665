/*
 * Declares an asynchronous command that shows the connection-lost popup from a controller and
 * returns the behaviour to follow afterwards. The reason defaults to NetworkLost when the caller
 * omits it.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Views.Generic;

namespace BB.Features.CityConnectionLost
{
    public interface IShowCityConnectionLostPopupCommand
    {
        Task<BehaviorAfterConnectionLostAction> ExecuteAsync(ControllerBase controller, DisconnectReason reason = DisconnectReason.NetworkLost);
    }
}
