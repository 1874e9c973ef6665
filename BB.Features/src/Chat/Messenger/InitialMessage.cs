/*
 * Immutable pair of a user string and a message string, fixed at construction.
 */
namespace BB.Features.Chat.Messenger
{
    public class InitialMessage
    {
        public readonly string User;
        public readonly string Message;

        public InitialMessage(string user, string message)
        {
            User = user;
            Message = message;
        }
    }
}
