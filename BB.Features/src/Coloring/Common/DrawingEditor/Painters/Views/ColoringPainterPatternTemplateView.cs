/*
 * List item view for a pattern painter that loads a preview view through the coloring view factory
 * into the pattern_ph placeholder. Each SetData updates the button state through the base class,
 * takes a new token from the cancellation token generator and starts the load, which its caller
 * does not wait for. The preview is rebuilt only when the painter changes or no preview is
 * present. A finished load is discarded when its token was cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Resources;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Rectangles;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Parsers.EarSpaceshipDerivative;
using Monosyne.Utils;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Views
{
    internal class ColoringPainterPatternTemplateView : ColoringPainterTemplateViewBase<ColoringPainterPatternViewModel>
    {
        private readonly IColoringViewFactory _coloringViewFactory;

        private readonly ContainerNode _patternPlaceholder;

        private readonly CancellationTokenGenerator _cancellationTokenGenerator;

        /// <summary>
        /// Painter that the current or pending preview belongs to; it is set before loading starts.
        /// </summary>
        private ColoringPainterPatternModel _currentPainter;
        private IContentView _patternView;

        public ColoringPainterPatternTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IColoringViewFactory coloringViewFactory) : base(rootNode, contentManager)
        {
            _coloringViewFactory = coloringViewFactory;
            _patternPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("pattern_ph");

            _cancellationTokenGenerator = AddOwnership(new CancellationTokenGenerator());
        }

        public override async void SetData(ColoringPainterPatternViewModel viewModel, Int32 tag = default)
        {
            base.SetData(viewModel, tag);
            CancellationToken token = _cancellationTokenGenerator.Regenerate();

            await UpdatePreviewViewAsync(viewModel.Painter, token);
        }

        private async Task UpdatePreviewViewAsync(ColoringPainterPatternModel painter, CancellationToken token)
        {
            // Skips reloading for the same painter only while a preview is attached, so a load
            // that failed or was discarded is retried on the next SetData with that painter.
            if (_patternView != null && _currentPainter == painter)
            {
                return;
            }

            _currentPainter = painter;

            _patternPlaceholder.RemoveChild(_patternView);
            _patternView?.Dispose();
            _patternView = null;

            IOperationResult<IContentView> result = await _coloringViewFactory.CreatePackPreviewViewAsync(painter.PackKey, painter.Type, painter.PainterKey, token);
            // A result that did not complete leaves the placeholder empty; a completed one whose
            // token was cancelled in the meantime is disposed rather than attached.
            if (result.IsCompleted)
            {
                IContentView view = result.Result;
                if (token.IsCancellationRequested)
                {
                    view.Dispose();
                }
                else
                {
                    _patternPlaceholder.AddWithScaling(view);
                    _patternView = view;
                }
            }
        }
    }
}
