/*
 * Gathers daily bonus state and actions. It holds the current model, the purchase rendering models
 * and the wheel info, and wraps claiming, spinning, info and wheel requests.
 */
using BB.Features.DailyBonus.Models;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus
{
  public interface IDailyBonusFacade
  {
    event Action<DailyBonusModel> BonusCollected;
    event Action WheelsCollected;

    RenderingModel[] PurchaseRenderingModels { get; }
    DailyBonusModel DailyBonus { get; }

    IDailyBonusWheelInfoProvider DailyWheelInfo { get; }

    /// <summary>
    /// ClaimAsync and GetInfoAsync both return a bool and take a cancellation token.
    /// </summary>
    Task<bool> ClaimAsync(CancellationToken token);

    /// <summary>
    /// Spinning returns an int, unlike the bool of the claim and info calls. Its parameters match
    /// IDailyBonusApi.SpinAsync.
    /// </summary>
    Task<int> SpinAsync(string hash, IReadOnlyDictionary<string, string> serverInstrumentationData, int flowType);
    void ToCoolingDownState();
    void Finish();
    Task<bool> GetInfoAsync(CancellationToken token);
    Task RequestWheelAsync();
    Task RequestProposeToBuyWheelAsync();
    Task SendPrsRewardAnimationShownAsync();
  }
}
