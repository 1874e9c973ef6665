/*
 * Signs data strings and, as an IAuthKeyProvider, also exposes the auth key.
 */
namespace BB.Features.Communication.Common
{
    public interface ISigner : IAuthKeyProvider
    {
        string Sign(string data);
    }
}
