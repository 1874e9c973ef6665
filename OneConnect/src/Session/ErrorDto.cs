/*
 * JSON body of a bad-request refresh response; Post checks error.
 */
namespace OneConnect.Session
{
    internal class ErrorDto
    {
        public string error;
        public string error_description;
    }
}
