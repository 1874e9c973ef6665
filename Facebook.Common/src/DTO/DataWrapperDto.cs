/*
 * Generic envelope pairing a data payload with optional summary and paging parts.
 */
namespace Facebook.Common.DTO
{
    public class DataWrapperDto<T>
    {
        public T data;
        public SummaryDto summary;
        public PagingDto paging;
    }
}
