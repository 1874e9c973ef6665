/*
 * Processes the DTOs of a duel's start and of its finish.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpDuelConfigProcessor
    {
        void ProcessDuelStart(PvpDuelStartDto dto);
        void ProcessDuelFinish(PvpDuelFinishDto dto);
    }
}
