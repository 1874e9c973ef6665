/*
 * A round summary part that is set up with a mode index, the collected tool models and a bingo
 * count. It is then shown through a ShowAsync that takes a cancellation token.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views {
    internal interface IObstacleTrailCollectedToolsView : IRoundSummaryPartialView {
        void SetMode(int modeIndex);

        void SetTools(IReadOnlyList<ObstacleTrailToolModel> toolModels);

        void SetBingosCount(int bingosCount);

        Task ShowAsync(CancellationToken token);
    }
}
