/*
 * Single read-only flag for whether identity verification is enabled.
 */
namespace BB.Features.IdentityVerification
{
    public interface IIdentityVerificationSettings
    {
        bool Enabled { get; }
    }
}
