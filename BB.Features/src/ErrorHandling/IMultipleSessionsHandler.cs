/*
 * Single argument-free Handle call for the multiple sessions case.
 */
namespace BB.Features.ErrorHandling
{
    public interface IMultipleSessionsHandler
    {
        void Handle();
    }
}
