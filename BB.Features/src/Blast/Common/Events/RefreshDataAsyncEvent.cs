/*
 * Async event whose result reports whether a data refresh succeeded and can carry feature models
 * back to the handler that raised it.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Blast.Common.Events
{
    internal class RefreshDataAsyncEvent : AsyncEventWithResult<RefreshDataAsyncEvent.RefreshDataResult>
    {
        public RefreshDataAsyncEvent() { }

        public class RefreshDataResult
        {
            public bool Success;
            public FeatureModel[] Features;

            /// <summary>
            /// Private, so results come only from the two factory methods below.
            /// </summary>
            RefreshDataResult(bool success, FeatureModel[] features)
            {
                Success = success;
                Features = features;
            }

            /// <summary>
            /// A successful result never carries features; Features is null on this path.
            /// </summary>
            public static RefreshDataResult CreateSuccess()
            {
                return new RefreshDataResult(true, null);
            }

            /// <summary>
            /// A failed result holds whatever features are passed, or null when the argument is
            /// omitted.
            /// </summary>
            public static RefreshDataResult CreateFailed(FeatureModel[] features = null)
            {
                return new RefreshDataResult(false, features);
            }
        }
    }
}
