/*
 * Handles a CheckUpdatesResponse synchronously, with no return value.
 */
using BB.Features.Communication.User.Model;

namespace BB.Features.Communication
{
    public interface ICheckUpdatesResponseProcessor
    {
        void Process(CheckUpdatesResponse response);
    }
}
