/*
 * Outcome of decorating a rendering model: completed with a model, failed, or cancelled.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
    public class DecorateRenderingModelResult
    {
        public readonly bool IsCompleted;
        public readonly bool IsCancelled;
        public readonly RenderingModel RenderingModel;
        
        /// <summary>
        /// Completion means the model is not null. There is no failure flag, so a failure shows as
        /// neither completed nor cancelled. AsCompleted with a null model therefore reads as a
        /// failure.
        /// </summary>
        private DecorateRenderingModelResult(RenderingModel renderingModel, bool isCancelled=false)
        {
            RenderingModel = renderingModel;
            IsCancelled = isCancelled;
            IsCompleted = RenderingModel != null;
        }

        public static DecorateRenderingModelResult AsCompleted(RenderingModel renderingModel)
        {
            return new DecorateRenderingModelResult(renderingModel);
        }
        
        public static DecorateRenderingModelResult AsDecorateOperationFailed()
        {
            return new DecorateRenderingModelResult(null);
        }
        
        public static DecorateRenderingModelResult AsDecorateOperationCancelled()
        {
            return new DecorateRenderingModelResult(null, true);
        }
    }
}
