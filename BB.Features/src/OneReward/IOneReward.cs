/*
 * Declares a rewards-program client and the parameters it is initialized from: base URL,
 * application key, session, user, platform and currency. The client can be refreshed and can show
 * or close a popup. It exposes the current status id and points. Its conversion methods map a
 * purchase amount to reward credits or status points, and map points to a status id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Environment = BB.Environment;

namespace BB.Features.OneReward
{
    public interface IOneRewardInitializationParams
    {
        string BaseUrl { get; }
        string ApplicationKey { get; }
        string SessionId { get; }
        string UserId { get; }
        string PlatformId { get; }
        string Currency { get; }
    }

    public interface IOneReward
    {
        event Action<int, int> StatusChanged;

        Task InitializeAsync(IOneRewardInitializationParams initParams, CancellationToken token);
        Task UpdateAsync(CancellationToken token);
        Task ShowPopupAsync(CancellationToken token, string deepLink);
        void ClosePopup();

        int StatusId { get; }
        long StatusPoints { get; }
        bool TotalRewardsAccountAttached { get; }

        int GetRewardCreditsForAmount(float amount);
        int GetStatusPointsForAmount(float amount);
        int GetStatusIdByStatusPoints(long statusPoints);

        StatusModel[] GetStatuses();
    }
}
