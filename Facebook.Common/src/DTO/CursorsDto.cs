/*
 * Holds the after and before cursor strings carried inside PagingDto.
 */
namespace Facebook.Common.DTO
{
    public class CursorsDto
    {
        public string after;
        public string before;
    }
}
