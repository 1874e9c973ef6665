/*
 * Builds the room-side snapshot of piggy state for one city update. The global status and tier
 * come from the piggy service, while the per-city card count, credits, bff tier and flags come
 * from the incoming module payload. Each call returns a new object, and the converter keeps no
 * state apart from its service reference.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Piggy;
using BB.Features.OneReward;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using Core;

namespace BB.Bingo.RoomModules.Piggy.Common.Models
{
    /// <summary>
    /// Result of one conversion. It is read after collection by the round summary factory, the
    /// animation view and the module controller.
    /// </summary>
    public class PiggyBingoInfo
    {
        public bool IsEnabled;
        public bool IsMaxedOut;
        public bool IsJustUnlocked;
        public int BffTier;
        public int LossCardsCount;
        public float CreditsAdded;
        public OneRewardTier PrsTier;
        public PiggySource ShowingSource;
    }

    public class PiggyBingoInfoConverter
    {
        private readonly IPiggyService _piggyService;

        public PiggyBingoInfoConverter(IPiggyService piggyService)
        {
            _piggyService = piggyService;
        }

        public PiggyBingoInfo Convert(CityModuleDto dto)
        {
            // IsEnabled starts from the service status and can only be narrowed later. An Unknown
            // status leaves it false whatever the city payload says.
            var info = new PiggyBingoInfo
            {
                IsEnabled = _piggyService.Info.Status != PiggyStatus.Unknown,
                IsMaxedOut = _piggyService.Info.Status == PiggyStatus.MaxedOut,
                PrsTier = _piggyService.Info.Tier,
            };

            // dto.piggy is dereferenced directly, so callers must pass a payload with piggy data;
            // PiggyModuleInfoProvider.Collect checks this first. When cityParams is null or the
            // city is not enabled, the count, credit and tier fields keep their zero defaults.
            if (dto.piggy.cityParams != null && _piggyService.IsEnabledInCity(dto.piggy.cityParams.cityId))
            {
                info.LossCardsCount = dto.piggy.cityParams.lossCardsCount;
                info.CreditsAdded = dto.piggy.cityParams.addedCredits;
                info.BffTier = dto.piggy.cityParams.bffTier;
                // With &=, the city flag can only switch off what the status enabled. For example,
                // a MaxedOut status (enabled) combined with isActiveInCity false gives false.
                info.IsEnabled &= dto.piggy.cityParams.isActiveInCity;
                info.IsJustUnlocked = dto.piggy.cityParams.isUnlockDuringRound;
                // The raw number is cast to PiggySource, and C# enum casts accept any integer.
                info.ShowingSource = (PiggySource) dto.piggy.showPiggy;
            }
            else
            {
                info.IsEnabled = false;
            }

            return info;
        }
    }
}
