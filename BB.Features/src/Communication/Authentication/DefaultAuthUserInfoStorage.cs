/*
 * User-info storage that keeps nothing. Both names always read null and writes are discarded.
 */
namespace BB.Features.Communication.Authentication
{
    internal sealed class DefaultAuthUserInfoStorage : IAuthUserInfoStorage
    {
        public string FirstName { get => null; set { } }
        public string LastName { get => null; set { } }
    }
}
