/*
 * Raw Blitzy Fortune server calls that return response DTOs: open the feature, spin wheels and
 * collect spin rewards, spin the daily wheel, collect the fish gift, and send an elite unlock
 * impression.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.BlitzyFortune.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto;

namespace BB.Features.BlitzyFortune.Communication
{
    internal interface IBlitzyFortuneApi
    {
        Task<OpenBlitzyFortuneResponse> OpenBlitzyFortuneAsync();
        /// <summary>
        /// The spin, collect and daily spin calls take their context as an array of read-only
        /// string-to-string dictionaries.
        /// </summary>
        Task<WheelSpinResponse> SpinWheelsAsync(IReadOnlyDictionary<string, string>[] context);
        Task<WheelCollectResponse> CollectSpinRewardsAsync(IReadOnlyDictionary<string, string>[] context);
        /// <summary>
        /// Returns a plain Task, so the caller learns only completion or failure and gets no
        /// response body.
        /// </summary>
        Task SendEliteUnlockImpressionAsync();
        Task<CollectFishGiftResponse> CollectFishGiftAsync();
        Task<Modules.DailyWheel.Communication.Dto.DailyWheelSpinResponse> SpinDailyWheelAsync(IReadOnlyDictionary<string, string>[] context);
    }
}
