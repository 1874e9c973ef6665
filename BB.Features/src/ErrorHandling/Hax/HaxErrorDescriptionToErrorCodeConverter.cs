/*
 * Refines error 620 by its description. Three known descriptions map to 6201, 6203 and 6204, and
 * any other description falls back to 620 itself. Matching is exact and case-sensitive, and
 * CanConvert accepts only 620.
 */
namespace BB.Features.ErrorHandling.Hax
{
    internal class HaxErrorDescriptionToErrorCodeConverter : IErrorDescriptionToErrorCodeConverter
    {
        private const string InvalidHash = "SECURECLIENT_CHECKACL_HASH_INVALID";
        private const string NoUserOrNoFacebookId = "SECURECLIENT_CHECKACL_NOUSER_OR_NOFBID";
        private const string NoSession = "SECURE_CHECKACL_NO_SESSION";

        public bool CanConvert(int errorCode)
        {
            return errorCode == 620;
        }

        public int Convert(string errorDescription)
        {
            switch (errorDescription)
            {
                case InvalidHash:
                    return 6201;
                case NoUserOrNoFacebookId:
                    return 6203;
                case NoSession:
                    return 6204;
                default:
                    return 620;
            }
        }
    }
}
