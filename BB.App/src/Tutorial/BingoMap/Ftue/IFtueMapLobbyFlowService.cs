/*
 * Entry points for map FTUE flows for a controller: each Try method attempts a tutorial step or
 * opens the daily bonus. The main map tutorial reports a TutorialResult inside an OperationResult,
 * the first milestone one reports a bool, the powerup widget one and daily bonus return plain
 * tasks, and the last two are synchronous.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Tutorial;
using Core;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.BingoMap.Ftue
{
    public interface IFtueMapLobbyFlowService
    {
        Task<OperationResult<TutorialResult>> TryStartMapTutorialAsync(
            ControllerBase controller,
            IViewContext viewContext,
            ContainerNode canvas,
            CancellationToken token);

        Task TryStartMapPowerupWidgetTutorialAsync(
            ControllerBase controller,
            IViewContext viewContext,
            ContainerNode canvas,
            CancellationToken token);

        Task TryOpenDailyBonusAsync(ControllerBase controller);

        Task<bool> TryStartMapFirstMilestoneTutorialAsync(
            ControllerBase controller,
            IViewContext viewContext,
            ContainerNode canvas,
            CancellationToken token);

        void TryInstrumentCityUnlockedAnimation();

        void TryShowFirstTimeExpiredTooltip();
    }
}
