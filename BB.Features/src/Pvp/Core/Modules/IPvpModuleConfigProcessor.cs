/*
 * Processes the duel start DTO for a module.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpModuleConfigProcessor
    {
        void Process(PvpDuelStartDto dto);
    }
}
