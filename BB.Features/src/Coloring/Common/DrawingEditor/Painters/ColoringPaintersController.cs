/*
 * Shows the painter packs of a palette, grouped into tabs, and keeps at most one pack controller
 * attached as a child at a time. OnInitialize builds a controller for every pack and picks the
 * starting tab and pack from an optional pack id. OnStart attaches that pack and subscribes to the
 * tab and page buttons. Button handlers compute a target tab and pack index, TrySwitchPack checks
 * that a controller exists there, and UpdateSelectedPack animates the old pack out, swaps the
 * child controllers and animates the new one in. Painter select and deselect events become
 * applying a painter to, or clearing, the selected painter component.
 */
using System;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Controllers;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Events;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Resources;
using BB.Utils;
using Core;
using Ioc;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters
{
    internal class ColoringPaintersController : ControllerBase
    {
        private readonly IColoringDrawingRefresher _drawingRefresher;
        private readonly IColoringPaintersComponent _paintersComponent;
        private readonly ColoringPaletteModel _paletteModel;
        private readonly Int32? _initialSelectedPackId;

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IColoringPainterApplier _coloringPainterApplier;

        /// <summary>
        /// Pack controllers indexed [tab][pack], in the same order as the palette model's packs;
        /// built once in OnInitialize and disposed in OnDispose, whether or not they were ever
        /// attached.
        /// </summary>
        private ControllerBase[][] _packsControllers;
        /// <summary>
        /// The pack controller currently added as a child; null before the first switch and after
        /// OnStop, which lets UpdateSelectedPack attach it again on the next start.
        /// </summary>
        private ControllerBase _selectedPackController;

        /// <summary>
        /// Both indices start at 0, so without a matching initial pack id the first pack of the
        /// first tab is shown.
        /// </summary>
        private Int32 _selectedTabIndex;
        private Int32 _selectedPackIndex;

        public ColoringPaintersController(Parameters parameters, ICreateControllerCommand createControllerCommand,
            IColoringPainterApplier coloringPainterApplier)
        {
            _drawingRefresher = parameters.DrawingRefresher;
            _paintersComponent = parameters.PaintersComponent;
            _paletteModel = parameters.PaletteModel;
            _initialSelectedPackId = parameters.PackId;

            _createControllerCommand = createControllerCommand;
            _coloringPainterApplier = coloringPainterApplier;
        }

        protected override void OnInitialize()
        {
            _packsControllers = _paletteModel.Packs
                .SelectArray(pp => pp
                    .SelectArray(CreatePackController));

            // When an id is given, find the tab whose packs contain it, then its position inside
            // that tab; an id in the second pack of tab 1 gives tab 1, pack 1. An id that matches
            // no pack leaves both indices at 0.
            if (_initialSelectedPackId != null)
            {
                Int32 initialSelectedTabIndex = _paletteModel.Packs
                    .IndexOf(ps => ps.Any(p => p.Id == _initialSelectedPackId.Value));
                if (initialSelectedTabIndex >= 0)
                {
                    _selectedTabIndex = initialSelectedTabIndex;
                    _selectedPackIndex = _paletteModel.Packs[_selectedTabIndex]
                        .IndexOf(p => p.Id == _initialSelectedPackId.Value);
                }
            }
        }

        protected override void OnStart()
        {
            // Attach the initial pack before subscribing to the buttons; this first switch slides
            // with toLeft false.
            UpdateSelectedPack(false);

            _paintersComponent.TabButtonClicked += OnTabButtonClicked;
            _paintersComponent.PreviousPageButtonClicked += OnPreviousPageButtonClicked;
            _paintersComponent.NextPageButtonClicked += OnNextPageButtonClicked;
        }

        protected override void OnStop()
        {
            _paintersComponent.TabButtonClicked -= OnTabButtonClicked;
            _paintersComponent.PreviousPageButtonClicked -= OnPreviousPageButtonClicked;
            _paintersComponent.NextPageButtonClicked -= OnNextPageButtonClicked;

            // Detach the shown pack and forget it; otherwise UpdateSelectedPack would find the
            // same controller on the next start and return without adding it again.
            this.RemoveIfNotNull(_selectedPackController);
            _selectedPackController = null;
        }

        protected override void OnDispose()
        {
            // Disposes every pack controller, including those never attached.
            _packsControllers.ForEach(pc => pc
                .ForEach(c => c.Dispose()));
        }

        /// <summary>
        /// Both painter events are acted on here and are still passed to the base handler, whose
        /// result is returned.
        /// </summary>
        protected override Boolean HandleEvent(IEvent e)
        {
            switch (e)
            {
                case ColoringPainterSelectEvent painterSelectEvent:
                    HandlePainterSelectEvent(painterSelectEvent);
                    break;

                case ColoringPainterDeselectEvent _:
                    _paintersComponent.SelectedPainterComponent.ClearDrawing();
                    break;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Applies the chosen painter to the selected painter component, using compressed resources
        /// and the controller's StopToken; being async void, the caller does not wait for it.
        /// </summary>
        private async void HandlePainterSelectEvent(ColoringPainterSelectEvent painterSelectEvent)
        {
            await _coloringPainterApplier.ApplyPainterOrClearAsync(_paintersComponent.SelectedPainterComponent,
                painterSelectEvent.Painter, _drawingRefresher, ColoringResourceType.Compressed, StopToken);
        }

        private void OnTabButtonClicked(Int32 newTabIndex)
        {
            // A tab click always opens the first pack of that tab; the slide goes left when the
            // new tab lies before the current one, for example from tab 2 to tab 0.
            TrySwitchPack(newTabIndex, 0, newTabIndex < _selectedTabIndex);
        }

        private void OnPreviousPageButtonClicked()
        {
            // Steps back one pack, or from the first pack of a tab to the last pack of the
            // previous tab: at tab 1, pack 0, with three packs in tab 0, the target is tab 0, pack
            // 2. At tab 0, pack 0 nothing happens. An empty previous tab gives pack -1, which
            // TrySwitchPack rejects.
            Int32 newTabIndex = _selectedTabIndex;
            Int32 newPackIndex = _selectedPackIndex;
            if (newPackIndex > 0)
            {
                newPackIndex--;
            }
            else
            {
                newTabIndex--;
                if (newTabIndex < 0)
                {
                    return;
                }

                newPackIndex = _packsControllers
                                   .ElementAt(newTabIndex)
                                   .Length
                               - 1;
            }

            TrySwitchPack(newTabIndex, newPackIndex, true);
        }

        private void OnNextPageButtonClicked()
        {
            // Steps forward one pack, or from the last pack of a tab to the first pack of the next
            // tab: in a tab of three packs, pack 2 leads to the next tab, pack 0. Past the last
            // tab no controller exists, so TrySwitchPack leaves the selection as it is.
            Int32 maxPackIndex = _packsControllers
                                     .ElementAt(_selectedTabIndex)
                                     .Length
                                 - 1;
            Int32 newTabIndex = _selectedTabIndex;
            Int32 newPackIndex = _selectedPackIndex;
            if (newPackIndex < maxPackIndex)
            {
                newPackIndex++;
            }
            else
            {
                newTabIndex++;
                newPackIndex = 0;
            }

            TrySwitchPack(newTabIndex, newPackIndex, false);
        }

        private void TrySwitchPack(Int32 tabIndex, Int32 packIndex, Boolean toLeft)
        {
            // ElementAtOrDefault yields null for any index out of range, negative ones included,
            // and ?. stops at a missing tab. As a result, the indices are stored only when a pack
            // controller exists at both of them.
            if (_packsControllers.ElementAtOrDefault(tabIndex)
                    ?.ElementAtOrDefault(packIndex)
                is {} newSelectedController)
            {
                _selectedTabIndex = tabIndex;
                _selectedPackIndex = packIndex;
                UpdateSelectedPack(toLeft);
            }
        }

        private async void UpdateSelectedPack(Boolean toLeft)
        {
            // Reads the already stored indices; when they point at the shown controller, for
            // example after clicking the current tab while on its first pack, nothing is animated.
            ControllerBase newSelectedPackController = _packsControllers[_selectedTabIndex][_selectedPackIndex];
            if (_selectedPackController == newSelectedPackController)
            {
                return;
            }

            // Navigation buttons are turned off for both animation halves and turned on again only
            // after the new pack has animated in; the tab highlight moves before the animation
            // starts.
            _paintersComponent.SetNavigationButtonsAvailability(false);

            _paintersComponent.SetSelectedTab(_selectedTabIndex);

            await _paintersComponent.AnimateSwitchAsync(toLeft, false);
            // If IsControllerDead is true after an await, the switch stops here, leaving the child
            // controllers and the buttons as they are.
            if (IsControllerDead)
            {
                return;
            }

            // The old pack is removed and the new one added between the two animation halves; the
            // first AnimateSwitchAsync call passes false, the second passes true.
            this.RemoveIfNotNull(_selectedPackController);

            _selectedPackController = newSelectedPackController;
            AddController(_selectedPackController);

            await _paintersComponent.AnimateSwitchAsync(toLeft, true);
            if (IsControllerDead)
            {
                return;
            }

            _paintersComponent.SetNavigationButtonsAvailability(true);
        }

        private ControllerBase CreatePackController(ColoringPainterPackModelBase packModel)
        {
            // Picks the pack controller type from the model's runtime type and passes the model's
            // column count. Any other pack model type throws ArgumentOutOfRangeException, which
            // aborts OnInitialize.
            switch (packModel)
            {
                case ColoringPainterAlwaysAvailablePackModel alwaysAvailablePackModel:
                    return _createControllerCommand.CreateController<ColoringPaintersAlwaysAvailablePackController,
                        ColoringPaintersAlwaysAvailablePackController.Parameters>(
                        new ColoringPaintersAlwaysAvailablePackController.Parameters(_paintersComponent,
                            alwaysAvailablePackModel, packModel.ColumnsCount), null, ViewContext, Canvas);

                case ColoringPainterAvailableUntilDatePackModel availableUntilDatePackModel:
                    return _createControllerCommand.CreateController<ColoringPaintersAvailableUntilDatePackController,
                        ColoringPaintersAvailableUntilDatePackController.Parameters>(
                        new ColoringPaintersAvailableUntilDatePackController.Parameters(_paintersComponent,
                            availableUntilDatePackModel, packModel.ColumnsCount), null, ViewContext, Canvas);

                default:
                    throw new ArgumentOutOfRangeException(nameof(packModel), packModel, null);
            }
        }

        #region Nested types

        /// <summary>
        /// Inputs for the controller; when PackId is null or matches no pack, the first pack of the
        /// first tab is selected.
        /// </summary>
        public class Parameters
        {
            public readonly IColoringDrawingRefresher DrawingRefresher;
            public readonly IColoringPaintersComponent PaintersComponent;
            public readonly ColoringPaletteModel PaletteModel;
            public readonly Int32? PackId;

            public Parameters(IColoringDrawingRefresher drawingRefresher,
                IColoringPaintersComponent paintersComponent, ColoringPaletteModel paletteModel, Int32? packId = null)
            {
                DrawingRefresher = drawingRefresher;
                PaintersComponent = paintersComponent;
                PaletteModel = paletteModel;
                PackId = packId;
            }
        }

        #endregion
    }
}
