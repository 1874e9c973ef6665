/*
 * Holds a single id, exposed as a property rather than a field.
 */
namespace Facebook.Common.DTO
{
    public class PublishResultDto
    {
        public string id { get; set; }
    }
}
