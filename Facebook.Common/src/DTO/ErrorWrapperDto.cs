/*
 * Envelope whose single error field carries an ErrorDto.
 */
namespace Facebook.Common.DTO
{
    public class ErrorWrapperDto
    {
        public ErrorDto error;
    }
}
