/*
 * Builds the player message for a WAF rejection and adds the support ID when the raw response
 * contains one.
 */
using System.Text.RegularExpressions;
using BB.Utils;

namespace BB.Features.ErrorHandling
{
    public static class WafUtils
    {
        public const string WafMaintenanceExceptionMessage = "Waf maintenance";

        /// <summary>
        /// This matches text like support_id": "123", with optional whitespace around the colon and
        /// only digits inside the quotes.
        /// </summary>
        private static readonly Regex SupportIdRegex = new Regex(@"support_id""\s*\:\s*""\d+""");

        public static string GetWafErrorMessage(string response)
        {
            bool supportIdFound = TryParseSupportId(response, out string supportId);

            return GetWafErrorMessageWithSupportId(supportIdFound ? supportId : string.Empty);
        }

        public static string GetWafErrorMessageWithSupportId(string supportId)
        {
            if (!supportId.IsNullOrEmpty())
            {
                return $"The requested URL was rejected.\nPlease contact customer support.\nYour support ID is: {supportId}";
            }

            return "The requested URL was rejected.\nPlease contact customer support.";
        }

        private static bool TryParseSupportId(string response, out string supportId)
        {
            if (response == null)
            {
                supportId = null;
                return false;
            }

            // Match.Value is an empty string when nothing matches, which the next check treats as
            // not found.
            supportId = SupportIdRegex.Match(response).Value;

            if (supportId.IsNullOrEmpty())
            {
                supportId = null;
                return false;
            }

            // For support_id": "123", dropping the closing quote leaves support_id": "123, and the
            // text after the last remaining quote is 123.
            supportId = supportId.Substring(0, supportId.Length - 1);
            supportId = supportId.Substring(supportId.LastIndexOf("\"", System.StringComparison.Ordinal) + 1);

            return true;
        }
    }
}
