/*
 * Summary part of DataWrapperDto, carrying a total_count integer.
 */
namespace Facebook.Common.DTO
{
    public class SummaryDto
    {
        public int total_count;
    }
}
