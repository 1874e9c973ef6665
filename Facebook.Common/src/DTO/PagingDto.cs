/*
 * Paging part of DataWrapperDto: a cursors pair plus a next string.
 */
namespace Facebook.Common.DTO
{
    public class PagingDto
    {
        public CursorsDto cursors;
        public string next;
    }
}
