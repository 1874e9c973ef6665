/*
 * Base result that turns an optional error message into a success flag.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result
{
    internal class StoryTrailMessageResult
    {
        public readonly bool IsSuccess;
        public readonly string ErrorMessage;
        public StoryTrailMessageResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
            // Success depends only on the message: null or empty means success, so an empty string
            // cannot report an error.
            IsSuccess = string.IsNullOrEmpty(ErrorMessage);
        }
    }
}
