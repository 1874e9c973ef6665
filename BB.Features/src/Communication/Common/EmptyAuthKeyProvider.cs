/*
 * Auth key provider whose AuthKey is always string.Empty.
 */
namespace BB.Features.Communication.Common
{
    public class EmptyAuthKeyProvider : IAuthKeyProvider
    {
        public string AuthKey => string.Empty;
    }
}
