using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>The states the vehicle-unit download service reports for a message.</summary>
    internal static class docMessageText
    {
        public const MessageState STATE_CODE_SUCCESS = MessageState.Processed;
    }
}
