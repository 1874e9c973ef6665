/*
 * Contract that hands out converters from raw frame models to PickGameModel. Scatter converters
 * are keyed by scatter type and city id, wheel bonus converters by city id, and mini game
 * converters by city id and game index.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.Common.Info
{
    internal interface IPickGamesConvertersProvider
    {
        IPickGameModelConverter<ScatterGameFrameModel> GetScatterConverter(ScatterGameType type, int cityId);
        IPickGameModelConverter<BonusWheelFrameModel> GetWheelBonusConverter(int cityId);
        IPickGameModelConverter<MiniGameFrameModel> GetMiniGameConverter(int cityId, int gameIndex);
    }
}
