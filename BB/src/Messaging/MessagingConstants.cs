/*
 * Holds the login command name shared by messaging code.
 */
namespace BB.Messaging
{
    public class MessagingConstants
    {
        public const string LoginCommand = "#login";
    }
}
