namespace BB.Features.Utils.TransformInteractions
{
    public static class TransformInteractorBuilderExtensions
    {
        /// <summary>
        /// The coloring editor's call form: the wheel zooms only while the mouse is over the view
        /// port, as in the hidden objects level view.
        /// </summary>
        public static ITransformInteractorBuilder WithWheelZoom(this ITransformInteractorBuilder builder,
            float coefficient, float minScale = 1f, float maxScale = 4f)
        {
            return builder.WithWheelZoom(true, coefficient, minScale, maxScale);
        }
    }
}
