/*
 * The dashboard part of the main scratch-card view. It has two visible rewards components, one for
 * rotation and one for round, synchronous setters for data and balance, and animated updates for
 * progress, round data and level data. The round and level animations accept a CancellationToken,
 * and the progress duration is in milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ScratchCards.Models;
using BB.Features.Views.Components;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsDashboardComponent
    {
        IVisibleRewardsComponent RotationRewardsComponent { get; }
        IVisibleRewardsComponent RoundRewardsComponent { get; }
        void SetData(ScratchCardsDataModel model);
        void SetBalance(int balance);
        Task AnimateProgressAsync(int progress, int progressDurationMs);
        Task AnimateSetRoundDataAsync(ScratchCardsDataModel gameData, int progressDurationMs, CancellationToken cancellationToken);
        Task AnimateSetLevelDataAsync(ScratchCardsModel data, CancellationToken cancellationToken);
    }
}
