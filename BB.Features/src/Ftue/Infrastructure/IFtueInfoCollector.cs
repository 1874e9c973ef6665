/*
 * Gathers tutorial info from an authentication DTO, and the bool reports success.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Ftue.Infrastructure {
    public interface IFtueInfoCollector {
        bool TryCollect(FtueDto ftue);
    }
}
