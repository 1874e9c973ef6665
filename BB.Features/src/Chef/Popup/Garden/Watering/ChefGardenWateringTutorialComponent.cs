/*
 * Holds the four tutorial tooltips of the watering widget, each created by the injected factory
 * from rootNode and a node id, and forwards show and hide calls to them. The first and second
 * watering-ready tooltips can be shown and hidden, while the two explanation tooltips can only be
 * shown. ChefGardenWateringPresenterBase decides which method to call from its tutorial data
 * provider.
 */
using System;
using BB.Features.Chef.Popup.Garden.Tutorial;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Watering
{
    internal class ChefGardenWateringTutorialComponent : IChefGardenWateringTutorialComponent
    {
        private readonly IChefGardenTutorialTooltip _firstWateringReadyTooltip;
        private readonly IChefGardenTutorialTooltip _secondWateringReadyTooltip;
        private readonly IChefGardenTutorialTooltip _wateringExplanationTooltip;
        private readonly IChefGardenTutorialTooltip _autoWateringExplanationTooltip;

        /// <summary>
        /// The factory receives the same rootNode for every tooltip, so all four ids are looked up
        /// under one container.
        /// </summary>
        public ChefGardenWateringTutorialComponent(ContainerNode rootNode,
            Func<ContainerNode, string, IChefGardenTutorialTooltip> tooltipFactory)
        {
            _firstWateringReadyTooltip = tooltipFactory.Invoke(rootNode, "tt_water");
            _secondWateringReadyTooltip = tooltipFactory.Invoke(rootNode, "tt_ready_water");
            _wateringExplanationTooltip = tooltipFactory.Invoke(rootNode, "tt_come_back");
            _autoWateringExplanationTooltip = tooltipFactory.Invoke(rootNode, "tt_water_again");
        }

        public void ShowFirstWateringReadyTooltip()
        {
            _firstWateringReadyTooltip.Show();
        }

        public void HideFirstWateringReadyTooltip()
        {
            _firstWateringReadyTooltip.Hide();
        }

        public void ShowSecondWateringReadyTooltip()
        {
            _secondWateringReadyTooltip.Show();
        }

        public void HideSecondWateringReadyTooltip()
        {
            _secondWateringReadyTooltip.Hide();
        }

        public void ShowWateringExplanationTooltip()
        {
            _wateringExplanationTooltip.Show();
        }

        public void ShowAutoWateringExplanationTooltip()
        {
            _autoWateringExplanationTooltip.Show();
        }
        
        /// <summary>
        /// All four tooltips are disposed; the presenter base calls this from its own Dispose.
        /// </summary>
        public void Dispose()
        {
            _firstWateringReadyTooltip.Dispose();
            _secondWateringReadyTooltip.Dispose();
            _autoWateringExplanationTooltip.Dispose();
            _wateringExplanationTooltip.Dispose();
        }
    }
}
