/*
 * Enumerates header kinds. Undefined is zero, so a default-initialized ChefHeaderType is
 * Undefined.
 */
namespace BB.Features.Chef.Popup.Main.Headers
{
    public enum ChefHeaderType
    {
        Undefined = 0,
        Regular,
        CookOffChallenge,
        SecretCategory
    }
}
