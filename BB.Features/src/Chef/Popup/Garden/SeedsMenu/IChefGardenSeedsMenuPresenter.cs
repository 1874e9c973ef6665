/*
 * Disposable seeds menu presenter. Initialize attaches it to a controller and a root node, and
 * SetData supplies the garden. Callers can await a seed selection, paired with a flag for whether
 * to sow, or await a removal for a given planted spot.
 */
namespace BB.Features.Chef.Popup.Garden.SeedsMenu
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Models;
    using Core;
    using Monosyne.Scene.V3;

    internal interface IChefGardenSeedsMenuPresenter : IDisposable
    {
        event Action CloseClicked;

        void Initialize(ControllerBase controller, ContainerNode rootNode);

        void SetData(ChefGarden garden);

        Task<IOperationResult<(ChefGardenSeed Seed, bool ShouldSow)>> WaitForSelectSeedAsync(CancellationToken token);

        Task<IOperationResult> WaitForRemoveSeedAsync(ChefGardenPlantedSpot spot, CancellationToken token);

        Task HideAsync();
    }
}
