/*
 * Garden field view that places spot views by int position. For ready, planting, removal, watering
 * and collecting, it returns an AbstractAction instead of playing the animation itself. Each
 * action method pairs a spot view with the model of that spot, for example an empty spot view with
 * an empty spot after a removal or a collection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using Core;
using Monosyne.Actions;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal interface IChefGardenComponent : IDisposable
    {
        public void AddSpotView(IContentView spotView, int position);

        public AbstractAction GetReadyAction(IChefGardenReadySpotView readySpotView, ChefGardenReadySpot readySpot);

        public AbstractAction GetPlantAction(IChefGardenPlantedSpotView plantedSpotView, ChefGardenPlantedSpot plantedSpot);
        
        public AbstractAction GetRemovePlantedAction(IChefGardenEmptySpotView emptySpotView,
            ChefGardenEmptySpot emptySpot);
        
        /// <summary>
        /// The watering action takes only the planted spot model, not a view.
        /// </summary>
        public AbstractAction GetAnimatePlantedSpotWateringAction(ChefGardenPlantedSpot spot);

        /// <summary>
        /// Highlighting takes the base ChefGardenSpot, so a spot of any kind can be passed.
        /// </summary>
        public void TurnHighlightingOn(ChefGardenSpot spot);
        
        public void TurnHighlightingOff(ChefGardenSpot spot);

        AbstractAction GetCollectAction(
            IChefGardenEmptySpotView emptySpotView, 
            ChefGardenEmptySpot emptySpot
        );

        /// <summary>
        /// Shows the given tooltip for a locked spot and completes asynchronously.
        /// </summary>
        Task ShowSpotLockedTooltipAsync(IChefGardenLockedItemTooltip tooltip, ChefGardenLockedSpot lockedSpot);
        Task PlaySecretSpotsAppearingAsync();

        /// <summary>
        /// The field is sized from the full read-only spot list.
        /// </summary>
        void SetFieldSize(IReadOnlyList<ChefGardenSpot> spots);
        /// <summary>
        /// Just unlocked spots are added as locked spot views, separately from AddSpotView.
        /// </summary>
        void AddJustUnlockedSpotView(IChefGardenLockedSpotView lockedSpotView, int position);
        Task ShowJustUnlockedSpotsAsync();
        void ShowIngredientReadyTooltip();
        void PlayReadyForPlantSpotSwitchSound();
    }
}
