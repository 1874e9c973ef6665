/*
 * Enumerates sign-in platforms with fixed integer values, so a stored or transmitted number keeps
 * its meaning. Undefined is 0, the default value of an unset field.
 */
namespace BB.Features.OneConnect.Model
{
    public enum OnePlatformTypes
    {
        Undefined = 0,
        Facebook = 1,
        Web = 2,
        Apple = 3,
        Google = 4,
        Amazon = 5,
        Windows8 = 6,
        Yahoo = 7,
        VK = 8,
        Odnoklassniki = 9,
        Mobage = 10,
        Spil = 11,
        MailRU = 12,
        Conduit = 13,
        YahooJapan = 14,
        MoyMir = 15,
        GooglePlus = 16,
        Mobogenie = 17,
        Viber = 18,
        Windows10 = 19,
        PRAS = 20,
        Braintree = 21
    }
}
