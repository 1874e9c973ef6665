/*
 * Keeps the garden header in step with empty-spot selection events from the shared event
 * aggregator. A running count of selected spots is raised and lowered by the select and unselect
 * events and reset by the unselect-all event. The header is shown only when the field allows
 * multi-selection, and the bulk-planting tooltip is triggered at most once per controller.
 * Subscriptions are made in OnStart and dropped in OnStop, and the header component is created in
 * OnInitialize, so it must exist before any event arrives.
 */
using System;
using System.Linq;

using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;

using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Header
{
    internal class ChefGardenHeaderController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefGardenHeaderComponent> _headerComponentFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefGarden _garden;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;

        private IChefGardenHeaderComponent _headerComponent;
        /// <summary>
        /// Counted even when multi-selection is off, so the count stays correct if the header is
        /// shown later.
        /// </summary>
        private int _selectedSpotsCount;
        /// <summary>
        /// Limits the tooltip to one showing per controller instance, in addition to the impression
        /// check on the garden.
        /// </summary>
        private bool _isBulkPlantingTooltipShowed;

        public ChefGardenHeaderController(Func<ContainerNode, IChefGardenHeaderComponent> headerComponentFactory, ChefEventAggregator eventAggregator, ChefGarden garden,
                                          IChefSendTooltipImpressionCommand tooltipImpressionCommand)
        {
            _headerComponentFactory = headerComponentFactory;
            _eventAggregator = eventAggregator;
            _garden = garden;
            _tooltipImpressionCommand = tooltipImpressionCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() => _headerComponent = _headerComponentFactory(Canvas);

        protected override void OnStart()
        {
            _eventAggregator.EmptySpotSelected.Subscribe(OnEmptySpotSelected);
            _eventAggregator.EmptySpotUnselected.Subscribe(OnEmptySpotUnselected);
            _eventAggregator.AllEmptySpotsUnselected.Subscribe(OnAllEmptySpotsUnselected);
        }

        protected override void OnStop()
        {
            _eventAggregator.EmptySpotSelected.Unsubscribe(OnEmptySpotSelected);
            _eventAggregator.EmptySpotUnselected.Unsubscribe(OnEmptySpotUnselected);
            _eventAggregator.AllEmptySpotsUnselected.Unsubscribe(OnAllEmptySpotsUnselected);
        }

        protected override void OnDispose() => _headerComponent.Dispose();

        private void OnEmptySpotSelected(ChefGardenEmptySpot spot)
        {
            // The count always goes up; the total shown is the current number of empty spots, e.g.
            // 3 selected of 5 gives "3/5".
            _selectedSpotsCount++;

            if (_garden.Field.IsMultiSelectionAvailable)
            {
                _headerComponent.Show(_selectedSpotsCount, _garden.Field.EmptySpots.Count());

                if (_garden.IsImpressionActive("shouldShowGardenBulkPlantingImpression") && _isBulkPlantingTooltipShowed == false)
                {
                    // The flag is set and the impression reported right after the tooltip starts,
                    // without waiting for the tooltip to finish.
                    _isBulkPlantingTooltipShowed = true;
                    _headerComponent.ShowBulkPlantingTooltip();
                    _tooltipImpressionCommand.Execute("chef_garden_bulk_planting_impression_viewed");
                }
            }
        }

        private void OnEmptySpotUnselected(ChefGardenEmptySpot spot)
        {
            _selectedSpotsCount--;

            // Reaching zero hides the header whether or not multi-selection is available.
            if (_selectedSpotsCount == 0)
            {
                _headerComponent.Hide();
            }
            else
            {
                if (_garden.Field.IsMultiSelectionAvailable)
                {
                    _headerComponent.Show(_selectedSpotsCount, _garden.Field.EmptySpots.Count());
                }
            }
        }

        /// <summary>
        /// The event's list of spots is not used; the count is simply reset to zero.
        /// </summary>
        private void OnAllEmptySpotsUnselected(System.Collections.Generic.IEnumerable<ChefGardenEmptySpot> a)
        {
            _selectedSpotsCount = 0;

            _headerComponent.Hide();
        }
    }
}
