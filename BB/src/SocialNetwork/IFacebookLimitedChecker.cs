/*
 * Gives a synchronous bool check of Facebook's limited state.
 */
namespace BB.SocialNetwork
{
    public interface IFacebookLimitedChecker
    {
        bool CheckLimited();
    }
}
