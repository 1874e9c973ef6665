/*
 * Reacts to a send message response on behalf of a controller.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Gifts.Dto;

namespace BB.Features.GiftCenter {
    public interface ISendGiftResponseHandler {
        Task HandleAsync(ControllerBase controller, SendMessageResponse response);
    }
}
