/*
 * Defines four hyphenated string labels as constants and has no other members.
 */
namespace BB.Features.EventStream
{
    public class CachableDataSourceType
    {
        public const string PendingUpdate = "pending-update";
        public const string SourceUpdated = "source-updated";
        public const string SourceCache = "source-cache";
        public const string SourceBinaryCache = "source-binary-cache";
    }
}
