/*
 * Binds one color cell to a ColoringPainterColorViewModel. The constructor finds the counter,
 * button and flash nodes by id and hooks the button and flash events once. SetData may then be
 * called repeatedly as the cell is rebound, each time showing the model's unused count and active
 * state and subscribing to changes in both. A click disposes the model's paint applier and sets
 * the model active, and the flash follows the active state.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Views
{
    using System.Collections.Generic;
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
    using BB.Features.Infra.Views.FX;
    using BB.UI.ModelView;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.MVC;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using BB.MonosyneExt;

    /// <summary>
    /// Pooled color cell showing the unused counter, with a flash effect while the color is active.
    /// </summary>
    internal class ColoringPainterColorTemplateView : UiControl, IDataView<ColoringPainterColorViewModel>
    {
        private readonly AbstractTextRendererNode _counterNode;
        private readonly AbstractButtonNode _buttonNode;
        private readonly FlashAnimationNode _flashNode;

        private ColoringPainterColorViewModel _viewModel;

        public ColoringPainterColorTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _counterNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter");
            _buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            _flashNode = rootNode.FindByIdAndVerify<FlashAnimationNode>("fx_flash");

            _buttonNode.Clicked += OnButtonClicked;
            // Stopping on HideFinished lets the flash fade out before it stops.
            _flashNode.ShowHideBehavior.HideFinished += () => _flashNode.Stop();

            // ItemSize is measured once from the root node's bounding rectangle here and never
            // reassigned, so it reflects the layout at construction.
            ItemSize = _rootNode.BoundingRect.Size();
            // Only the root node is exposed, so the whole cell counts as one component.
            Views = new GameComponent[] { rootNode };
        }

        public Size ItemSize { get; }
        public IReadOnlyList<GameComponent> Views { get; }

        public void SetData(ColoringPainterColorViewModel model, int tag = 0)
        {
            if (_viewModel != null)
            {
                _viewModel.UnusedCounter.ValueChanged -= UpdateCounter;
                _viewModel.ActiveBound.ActiveChanged -= UpdateActive;
            }

            _viewModel = model;
            // The current count is written before subscribing, so a freshly bound cell is correct
            // even if ValueChanged never fires. The model must be non-null, since its members are
            // read at once.
            UpdateCounter(model.UnusedCounter.Value);

            // Subscriptions of the previous model are removed above; those of the latest model
            // are removed in Dispose.
            _viewModel.UnusedCounter.ValueChanged += UpdateCounter;
            _viewModel.ActiveBound.ActiveChanged += UpdateActive;
            // Applying the current state after subscribing means a cell rebound from an active
            // model to an inactive one stops the previous flash, and a cell bound to an active
            // model starts flashing at once.
            UpdateActive(_viewModel.ActiveBound.IsActive);
        }

        public override void Dispose()
        {
            _viewModel.UnusedCounter.ValueChanged -= UpdateCounter;
            _viewModel.ActiveBound.ActiveChanged -= UpdateActive;
            base.Dispose();
        }

        private void UpdateCounter(int total)
        {
            _counterNode.SetText(total.ToString());
        }

        private void UpdateActive(bool isActive)
        {
            // Deactivating pauses the flash and starts its hide before disabling the node;
            // activating resumes it first and only then enables it.
            if (isActive)
            {
                _flashNode.Resume();
                _flashNode.Enabled = true;
            }
            else
            {
                _flashNode.Pause();
                _flashNode.ShowHideBehavior.Hide();
                _flashNode.Enabled = false;
            }
        }

        private void OnButtonClicked()
        {
            // The current paint applier is disposed before this painter becomes active.
            _viewModel.PaintApplier.Dispose();
            _viewModel.ActiveBound.IsActive = true;
        }
    }
}
