/*
 * Final result of the postcard flow, which is either the shared Close instance with no settings or
 * a LoadCity result that holds the settings to connect with. IsCanceled is derived from null
 * settings, so LoadCity(null) also counts as canceled.
 */
using BB.Features.Communication.City;

namespace BB.Features.Postcard
{
    public class PostcardControllerResult
    {
        public readonly bool IsCanceled;
        public readonly CityConnectionSettings ConnectionSettings;

        private PostcardControllerResult(CityConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
            IsCanceled = ConnectionSettings == null;
        }

        public static PostcardControllerResult LoadCity(CityConnectionSettings connectionSettings)
        {
            return new PostcardControllerResult(connectionSettings);
        }

        public static readonly PostcardControllerResult Close = new PostcardControllerResult(null);
    }
}
