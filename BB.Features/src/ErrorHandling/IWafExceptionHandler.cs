/*
 * Handles a response passed in as a raw string.
 */
namespace BB.Features.ErrorHandling
{
    public interface IWafExceptionHandler
    {
        void Handle(string response);
    }
}
