/*
 * Adds and removes named loading segments, given as strings like the LoadingSegments constants.
 */
namespace BB.Features.EventStream
{
    public interface ILoadingSegmentComposer
    {
        void AddSegment(string segment);

        void RemoveSegment(string segment);
    }
}
