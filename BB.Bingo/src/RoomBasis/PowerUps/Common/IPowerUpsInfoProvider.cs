/*
 * Module info provider exposing the power-ups info model and the tooltip indication model, both
 * read-only.
 */
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomBasis.PowerUps.Common;

internal interface IPowerUpsInfoProvider : IModuleInfoProvider {
    PowerUpsInfoModel InfoModel { get; }
    PowerUpsTooltipIndicationModel TooltipIndicationModel { get; }
}
