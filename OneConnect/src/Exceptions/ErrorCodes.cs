/*
 * Error string Post matches in a bad-request body to detect a banned account.
 */
namespace OneConnect.Exceptions
{
    internal class ErrorCodes
    {
        public const string AccountBanned = "account_banned";
    }
}
