/*
 * Adds a settable powerups model to the shared module info provider contract.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    using BB.Features.Pvp.Core.Modules;
    using BB.Features.Pvp.Duel.Modules.Powerups.Models;

    internal interface IPvpPowerupsInfoProvider : IPvpModuleInfoProvider
    {
        PvpPowerupsModel Powerups { get; set; }
    }
}
