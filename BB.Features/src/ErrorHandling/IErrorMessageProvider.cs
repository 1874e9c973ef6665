/*
 * Maps an integer error code to a message string.
 */
namespace BB.Features.ErrorHandling
{
    public interface IErrorMessageProvider
    {
        string Get(int errorCode);
    }
}
