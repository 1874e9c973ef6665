/*
 * Immutable record of a user's current, verified and pending email addresses, whose checks treat
 * null and empty strings alike. Setting a new pending address creates a new instance.
 */
namespace BB.Features.User.Models
{
    public class UserEmailModel
    {
        public static readonly UserEmailModel Stub = new UserEmailModel(string.Empty, string.Empty, string.Empty);

        public readonly string VerifiedAddress;
        public readonly string PendingAddress;
        public readonly string Address;

        public UserEmailModel(string address, string verifiedAddress, string pendingAddress)
        {
            Address = address;
            VerifiedAddress = verifiedAddress;
            PendingAddress = pendingAddress;
        }

        public bool HasVerifiedAddress => !string.IsNullOrEmpty(VerifiedAddress);
        public bool HasPendingAddress => !string.IsNullOrEmpty(PendingAddress);

        public bool HasAddress => !string.IsNullOrEmpty(Address);

        public bool IsStub => !HasVerifiedAddress && !HasPendingAddress && !HasAddress;

        /// <summary>
        /// Verification is pending only when a pending address exists and differs from the verified
        /// one; a pending address equal to the verified one gives false.
        /// </summary>
        public bool IsVerificationPending => HasPendingAddress && PendingAddress != VerifiedAddress;

        public UserEmailModel WithPendingAddress(string pendingAddress)
        {
            return new UserEmailModel(Address, VerifiedAddress, pendingAddress);
        }
    }
}
