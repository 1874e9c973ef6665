/*
 * Turns the client-actions block of a spin result into a model with two coin-meter update lists,
 * one from updateCoinMeter and one from bonusSpinTotalMeter, both built by the same helper.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using System.Linq;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class ClientActionsConverter
    {
        public static ClientActionsModel ToModel(this ClientActionsDto dto)
        {
            // A missing block yields a default-constructed model instead of null.
            if (dto == null)
            {
                return new ClientActionsModel();
            }

            return new ClientActionsModel()
            {
                CoinMeterUpdate = ConvertCoinMeterInfo(dto.updateCoinMeter),
                BonusMeterUpdate = ConvertCoinMeterInfo(dto.bonusSpinTotalMeter)
            };
        }

        private static UpdateCoinMeterModel[] ConvertCoinMeterInfo(UpdateCoinMeterDto[] dto)
        {
            // A null array becomes an empty one so callers can iterate without a check; each entry
            // copies from, goal and to unchanged.
            if (dto == null)
                return Core.Utils.Array<UpdateCoinMeterModel>.Empty;

            return dto.Select(u => new UpdateCoinMeterModel()
            {
                From = u.from,
                Goal = u.goal,
                To = u.to
            }).ToArray();
        }
    }
}
