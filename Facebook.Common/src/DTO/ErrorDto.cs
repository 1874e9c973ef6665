/*
 * Error details held by ErrorWrapperDto: message, type, code and subcode.
 */
namespace Facebook.Common.DTO
{
    public class ErrorDto
    {
        public string message;
        public string type;
        public int code;
        public int error_subcode;
    }
}
