/*
 * Presenter over the watering panel. SetData supplies the garden, and Initialize supplies the
 * controller and container node. The boost animation methods mirror those on
 * IChefGardenWateringComponent. WaterAsync takes no multiplier flag, so callers do not supply it.
 * The IfNeeded methods leave the decision to show a tooltip to the presenter.
 */
namespace BB.Features.Chef.Popup.Garden.Watering
{
    using System;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Models;
    using Monosyne.Scene.V3;

    internal interface IChefGardenWateringPresenter : IDisposable
    {
        void SetData(ChefGarden garden);

        void Initialize(ControllerBase controller, ContainerNode containerNode);

        Task PlayWateringMultiplierBoostStartedAnimationAsync();

        Task PlayWateringMultiplierBoostFinishedAnimationAsync();

        Task PlayAutomaticWateringBoostStartedAnimationAsync();

        Task PlayAutomaticWateringBoostFinishedAnimationAsync();

        Task WaterAsync();

        void ShowWateringReadyTooltipIfNeeded();

        void ShowWateringExplanationTooltipIfNeeded();

        void UpdateWateringState();
    }
}
