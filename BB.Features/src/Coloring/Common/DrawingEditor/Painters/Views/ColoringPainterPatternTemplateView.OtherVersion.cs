/*
 * Binds one pattern cell to a ColoringPainterPatternViewModel, adding the pattern icon to the
 * color cell's behaviour. The constructor resolves the counter, button, icon and flash nodes and
 * hooks their events once. Each SetData unhooks the previous model, sets the icon texture, shows
 * the unused count and active state, and subscribes to their changes. A click disposes the model's
 * paint applier and marks the model active.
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
    /// Pooled pattern cell: the same flow as the color cell, plus the pattern icon.
    /// </summary>
    internal class ColoringPainterPatternTemplateView : UiControl, IDataView<ColoringPainterPatternViewModel>
    {
        private readonly AbstractTextRendererNode _counterNode;
        private readonly AbstractButtonNode _buttonNode;
        private readonly ImageNode _iconNode;
        private readonly FlashAnimationNode _flashNode;

        private ColoringPainterPatternViewModel _viewModel;

        public ColoringPainterPatternTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _counterNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter");
            _buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            _iconNode = rootNode.FindByIdAndVerify<ImageNode>("ic_pattern");
            _flashNode = rootNode.FindByIdAndVerify<FlashAnimationNode>("fx_flash");

            _buttonNode.Clicked += OnButtonClicked;
            // Only HideFinished stops the flash. A deactivation started in UpdateActive ends with
            // a stop once the hide completes, while activation only resumes a paused flash.
            _flashNode.ShowHideBehavior.HideFinished += () => _flashNode.Stop();

            // Measured once from the root bounding rectangle and never reassigned afterwards.
            ItemSize = _rootNode.BoundingRect.Size();
            Views = new GameComponent[] { rootNode };
        }

        public Size ItemSize { get; }
        public IReadOnlyList<GameComponent> Views { get; }

        public void SetData(ColoringPainterPatternViewModel model, int tag = 0)
        {
            if (_viewModel != null)
            {
                _viewModel.UnusedCounter.ValueChanged -= UpdateCounter;
                _viewModel.ActiveBound.ActiveChanged -= UpdateActive;
            }

            _viewModel = model;
            // The texture is replaced on every bind, so a rebound cell never keeps the previous
            // model's icon; it is set before the counter and flash are refreshed.
            _iconNode.Texture = model.IconTexture;
            // Shown from the current value before subscribing, so the count is right without
            // waiting for a change.
            UpdateCounter(model.UnusedCounter.Value);

            // Subscriptions are made on each SetData; the previous model's are removed first.
            _viewModel.UnusedCounter.ValueChanged += UpdateCounter;
            _viewModel.ActiveBound.ActiveChanged += UpdateActive;
            // Applying the current state after subscribing makes a rebound cell drop or pick up
            // the flash to match its new model.
            UpdateActive(_viewModel.ActiveBound.IsActive);
        }

        public override void Dispose()
        {
            _viewModel.UnusedCounter.ValueChanged -= UpdateCounter;
            _viewModel.ActiveBound.ActiveChanged -= UpdateActive;
            // The texture reference is cleared on dispose so the node no longer holds the view
            // model's texture.
            _iconNode.Texture = null;
            base.Dispose();
        }

        private void UpdateCounter(int total)
        {
            _counterNode.SetText(total.ToString());
        }

        private void UpdateActive(bool isActive)
        {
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
            // The flash is not switched here; it changes only through the ActiveChanged
            // subscription made in SetData, if setting IsActive raises it.
            _viewModel.ActiveBound.IsActive = true;
        }
    }
}
