/*
 * Settings contract with one read-only Enabled flag for Apple sign-in.
 */
namespace BB.Features.Login
{
    public interface IAppleSignInSettings
    {
        bool Enabled { get; }
    }
}
