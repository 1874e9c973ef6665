/*
 * Base for controllers that show one pack of painters in the shared painters component.
 * OnInitialize builds a table model with one view model per painter in the pack. OnStart hooks
 * every view model's click and sets the title, and OnStop unhooks them and detaches the table.
 * Derived classes decide when painters are usable by calling EnablePainters or DisablePainters.
 * Selection keeps a single painter marked and bubbles a select or deselect event. The table model
 * is attached to the component on the first UpdateTable and only invalidated afterwards.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Controllers
{
    using BB.Features.Coloring.Common.DrawingEditor.Painters.Common;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.Events;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
    using BB.Features.Coloring.Common.Models.Palette;
    using BB.Features.Coloring.Common.Utils;
    using BB.Utils;

    using System;
    using System.Linq;
    using BB.Controllers;

    internal abstract class ColoringPaintersPackControllerBase : ControllerBase
    {
        #region Parameters

        /// <summary>
        /// Carries the component, pack and column count from the creating code into the base
        /// constructor; derived controllers extend it with their own model type.
        /// </summary>
        public abstract class ParametersBase
        {
            public readonly IColoringPaintersComponent PaintersComponent;
            public readonly ColoringPainterPackModelBase PackModel;
            public readonly int ColumnsCount;

            protected ParametersBase(
                IColoringPaintersComponent paintersComponent,
                ColoringPainterPackModelBase packModel,
                int columnsCount)
            {
                PaintersComponent = paintersComponent;
                PackModel = packModel;
                ColumnsCount = columnsCount;
            }
        }

        #endregion


        #region Private data

        private readonly ColoringEventAggregator _coloringEventAggregator;
        private readonly ColoringPainterPackModelBase _packModel;
        private readonly int _columnsCount;

        private IColoringPaintersTableModel _paintersTableModel;

        #endregion

        #region Protected data

        protected readonly IColoringPaintersComponent PaintersComponent;

        #endregion

        #region Construction

        protected ColoringPaintersPackControllerBase(
            ParametersBase parameters,
            ColoringEventAggregator coloringEventAggregator)
        {
            _coloringEventAggregator = coloringEventAggregator;

            PaintersComponent = parameters.PaintersComponent;
            _packModel = parameters.PackModel;
            _columnsCount = parameters.ColumnsCount;
        }

        #endregion

        #region Implementation of ControllerBase

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Throws if the pack has no painters or contains a painter type with no matching view
            // model, so a bad pack fails at initialization.
            _paintersTableModel = CreatePaintersTableModel();
        }

        protected override void OnStart()
        {
            _paintersTableModel.PainterViewModels.ForEach(vm => vm.Clicked += OnPainterClicked);

            PaintersComponent.SetTitle(_packModel.Name);
        }

        protected override void OnStop()
        {
            _paintersTableModel.PainterViewModels.ForEach(vm => vm.Clicked -= OnPainterClicked);

            // Clearing the model makes the next UpdateTable attach it again instead of just
            // invalidating.
            PaintersComponent.TableModel = null;
        }

        protected override void OnDispose()
        {
            _paintersTableModel = null;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Keeps the painter already marked selected when there is one. Otherwise the first painter
        /// is chosen, for example after a pack was locked with deselection.
        /// </summary>
        protected void EnablePainters()
        {
            _paintersTableModel.PainterViewModels.ForEach(vm => vm.IsDisabled = false);

            // First() cannot fail here, because CreatePaintersTableModel throws when the pack is
            // empty.
            var selectedViewModel = _paintersTableModel.PainterViewModels.FirstOrDefault(vm => vm.IsSelected)
                                    ?? _paintersTableModel.PainterViewModels.First();

            SelectPainterViewModel(selectedViewModel);
        }

        /// <summary>
        /// With the default true, every selection flag is cleared as well. With false, the flags
        /// stay for a later EnablePainters, but the deselect event is still dispatched.
        /// </summary>
        protected void DisablePainters(bool deselectPainter = true)
        {
            _paintersTableModel.PainterViewModels.ForEach(vm =>
            {
                vm.IsDisabled = true;
                if (deselectPainter)
                    vm.IsSelected = false;
            });

            UpdateTable();
            DispatchBubblingEvent(ColoringPainterDeselectEvent.Default);
        }

        #endregion

        #region Private methods

        private IColoringPaintersTableModel CreatePaintersTableModel()
        {
            ColoringPainterViewModelBase CreateFrom(ColoringPainterModelBase painterModel)
            {
                switch (painterModel)
                {
                    case ColoringPainterColorModel colorModel:
                        return new ColoringPainterColorViewModel(colorModel);

                    case ColoringPainterPatternModel patternModel:
                        return new ColoringPainterPatternViewModel(patternModel);

                    default:
                        throw new ArgumentOutOfRangeException(nameof(painterModel), painterModel, null);
                }
            }

            // SelectArray maps the painters in pack order, and that order decides which painter
            // EnablePainters picks when none is selected.
            var painterViewModels = _packModel.Painters.SelectArray(CreateFrom);

            if (painterViewModels.Length == 0)
                throw new InvalidOperationException($"Painters not setup. (pack={_packModel.Name})");

            return new ColoringPaintersTableModel(_columnsCount, painterViewModels);
        }

        private void OnPainterClicked(ColoringPainterViewModelBase viewModel)
        {
            // Raised on every click, even on the painter already selected; only the reselect and
            // select event are skipped in that case.
            _coloringEventAggregator.PainterSelected.Raise();

            if (viewModel.IsSelected)
                return;

            SelectPainterViewModel(viewModel);
        }

        private void SelectPainterViewModel(ColoringPainterViewModelBase viewModel)
        {
            // Deselect previously selected viewModel
            _paintersTableModel.PainterViewModels.ForEach(vm => vm.IsSelected = false);
            // The ForEach above clears every flag first, so after this line exactly one view model
            // is selected.
            viewModel.IsSelected = true;

            UpdateTable();

            DispatchBubblingEvent(new ColoringPainterSelectEvent(viewModel.GetPainter()));
        }

        private void UpdateTable()
        {
            // Does nothing once the controller is dead, for example when an awaited flow in a
            // derived class finishes after stop.
            if (IsControllerDead)
                return;

            // The first call after start attaches the model. Later calls keep the same model and
            // only invalidate it so the changed flags are redrawn.
            if (PaintersComponent.TableModel == null)
            {
                PaintersComponent.TableModel = _paintersTableModel;
            }
            else
            {
                _paintersTableModel.Invalidate(0);
            }
        }

        #endregion
    }
}
