/*
 * Round start and end requests that take only a view context and token, unlike IFtueRoundApi's
 * round id and rewards. The fast-forward switch takes no argument.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.FtueRound.Communication {
    public interface IFtueRoundCommunicationService {
        Task RequestStartRoundAsync(IViewContext viewContext, CancellationToken token);
        Task RequestEndRoundAsync(IViewContext viewContext, CancellationToken token);
        void SendSwitchFastForwardStateRequest();
    }
}
