/*
 * A signer and auth key provider that does nothing: the auth key is null, and every signature is
 * null whatever the data.
 */
using BB.Features.Communication.Common;

namespace BB.Features.Communication
{
    internal sealed class NullSigner : ISigner, IAuthKeyProvider
    {
        public string AuthKey
        {
            get { return null; }
        }

        public string Sign(string data)
        {
            return null;
        }
    }
}
