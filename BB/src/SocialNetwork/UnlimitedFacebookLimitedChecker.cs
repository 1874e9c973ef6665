/*
 * Limited checker that always answers false, so the switching Facebook wrapper always selects its
 * standard instance.
 */
namespace BB.SocialNetwork
{
    public class UnlimitedFacebookLimitedChecker : IFacebookLimitedChecker
    {
        public bool CheckLimited() => false;
    }
}
