using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using Core;
using Monosyne;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Предобработка бывает долгой (например, дешифрация файла). Если предобработка не закончена, то создание view в большинстве случае вернёт null
    /// По этой причине есть метод CreateAsync
    /// </summary>
    /// При использовании CreateAsync:
    /// - CancellationToken отменяет только ожидание
    public interface IRewardViewFactory
    {
        /// <summary>
        /// Awaits any preprocessing still running before building the view; the token cancels only
        /// this wait, not the preprocessing itself.
        /// </summary>
        Task<OperationResult<IContentView>> CreateAsync(RewardModel reward, CancellationToken cancellationToken, Size size = default, RewardDestination? rewardDestination = default);
        /// <summary>
        /// Returns a result instead of a view so that a reward whose preprocessing has not finished
        /// can be reported as a failure rather than as null.
        /// </summary>
        OperationResult<IContentView> CreatePreloadedView(RewardModel reward, Size size = default, RewardDestination? rewardDestination = default);
        /// <summary>
        /// The synchronous Create overloads may return null while preprocessing is unfinished, so
        /// callers must check the result.
        /// </summary>
        IContentView Create(RewardType type, Options @params = null);
        IContentView Create(RewardModel reward, RewardDestination? rewardDestination = default);
        IContentView Create(RewardModel reward, Size size, RewardDestination? rewardDestination = default);

        /// <summary>
        /// Checks support before creating a view, so that no unsupported reward reaches the Create
        /// methods.
        /// </summary>
        bool IsSupported(RewardModel reward);
        bool IsSupported(RewardType type);
    }
}
