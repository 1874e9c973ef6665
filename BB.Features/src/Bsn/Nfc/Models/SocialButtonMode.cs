/*
 * Two button modes; Connect is 0 and so is the default.
 */
namespace BB.Features.Bsn.Nfc.Models
{
    public enum SocialButtonMode
    {
        Connect,
        Sync
    }
}
