/*
 * Holds only an id, exposed as a property rather than a field.
 */
namespace Facebook.Common.DTO
{
    public class PageDto
    {
        public string id { get; set; }
    }
}
