/*
 * Wraps a value with canceled and skipped flags. Canceled and Skipped are shared instances per T
 * that hold default values, and Success builds a new instance. Because the constructor is private,
 * IsSuccessful is true only for Success results.
 */
namespace BB.Slots.Common.Flow.Graph
{
    internal class FlowTaskResult<T>
    {
        public static readonly FlowTaskResult<T> Canceled = new FlowTaskResult<T>(default, true, false);
        public static readonly FlowTaskResult<T> Skipped = new FlowTaskResult<T>(default, false, true);

        public static FlowTaskResult<T> Success(T result) => new FlowTaskResult<T>(result, false, false);

        private FlowTaskResult(T result, bool isCanceled, bool isSkipped)
        {
            Result = result;
            IsCanceled = isCanceled;
            IsSkipped = isSkipped;
        }

        public bool IsSuccessful => !IsCanceled && !IsSkipped;
        public T Result { get; }
        public bool IsCanceled { get; }
        public bool IsSkipped { get; }
    }
}
