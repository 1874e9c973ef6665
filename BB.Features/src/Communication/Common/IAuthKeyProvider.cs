/*
 * Exposes an auth key as a read-only string property.
 */
namespace BB.Features.Communication.Common
{
    public interface IAuthKeyProvider
    {
        string AuthKey { get; }
    }
}
