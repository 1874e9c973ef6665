/*
 * Builds the powerups model from the duel start transfer object.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    using BB.Features.Pvp.Duel.Communication.Dtos;
    using BB.Features.Pvp.Duel.Modules.Powerups.Models;

    internal interface IPvpPowerupDataConverter
    {
        PvpPowerupsModel ToPowerupsModel(PvpDuelStartDto duelStartDto);
    }
}
