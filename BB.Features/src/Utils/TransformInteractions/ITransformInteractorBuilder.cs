/*
 * Fluent builder: each With call adds one interaction kind and returns a builder for chaining, and
 * Build produces the ITransformInteractor.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Features.Views.Components;

namespace BB.Features.Utils.TransformInteractions
{
    public interface ITransformInteractorBuilder
    {
        /// <summary>
        /// Every zoom method defaults its scale range to 1 through 4 unless the caller passes other
        /// bounds.
        /// </summary>
        ITransformInteractorBuilder WithTouchZoom(float zoomCoefficient, float minScale = 1, float maxScale = 4);

        ITransformInteractorBuilder WithWheelZoom(bool onlyIfMouseInViewPort, float zoomCoefficient, float minScale = 1, float maxScale = 4);

        ITransformInteractorBuilder WithButtonsZoom(IButtonComponent zoomInButtonNode, IButtonComponent zoomOutButtonNode, float zoomClickCoefficient, float zoomHoldOnCoefficient, float minScale = 1, float maxScale = 4);

        ITransformInteractorBuilder WithScrollBarZoom(AbstractScrollBarNode scrollBarNode, bool isInverted = false, float minScale = 1, float maxScale = 4);

        /// <summary>
        /// Touch moving defaults to start time 0 and threshold 0.03 and, unless told otherwise,
        /// depends on the current scale.
        /// </summary>
        ITransformInteractorBuilder WithTouchMove(int startTime = 0, float threshold = 0.03f, bool isDependsOnScale = true);

        ITransformInteractor Build();
    }
}
