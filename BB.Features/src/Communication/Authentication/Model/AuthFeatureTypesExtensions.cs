/*
 * Each method tests whether every bit of one AuthFeatureTypes flag is set in the value and ignores
 * the other bits. A combined value therefore reports each flag it contains.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public static class AuthFeatureTypesExtensions
    {
        public static bool WithFacebook(this AuthFeatureTypes type) =>
            (type & AuthFeatureTypes.Facebook) == AuthFeatureTypes.Facebook;

        public static bool WithOneConnect(this AuthFeatureTypes type) =>
            (type & AuthFeatureTypes.OneConnect) == AuthFeatureTypes.OneConnect;

        public static bool WithApple(this AuthFeatureTypes type) =>
            (type & AuthFeatureTypes.Apple) == AuthFeatureTypes.Apple;
    }
}
