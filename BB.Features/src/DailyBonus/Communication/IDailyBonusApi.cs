/*
 * The daily bonus server calls: spin, fetch either wheel, get info, redeem free credits and mark
 * the tier animation as seen.
 */
using BB.Features.DailyBonus.Communication.Model;
using BB.Features.DailyWheel.Communication.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Communication
{
  public interface IDailyBonusApi
  {
    /// <summary>
    /// The flow type is passed as a plain int, while DailyBonusPopupControllerFlowType numbers its
    /// flows 1 and 2.
    /// </summary>
    Task<SpinResponse> SpinAsync(string hash, IReadOnlyDictionary<string, string> serverInstrumentationData, int flowType);
    Task<WheelResponse> GetWheelAsync();
    Task<WheelResponse> GetProposeToBuyWheelAsync();
    Task<GetInfoResponse> GetInfoAsync();
    Task<RedeemFreeCreditsResponse> RedeemFreeCreditsAsync();
    /// <summary>
    /// Returns a bare Task, so callers learn only whether the request completed or failed.
    /// </summary>
    Task SendChangeTierAnimationSeenRequestAsync();
  }
}
