/*
 * Signs a payload with the hash of the payload, the current Rand and the communication:secret_hash
 * config value, joined in that order. Validator builds the same string, so both depend on the same
 * seed and config value.
 */
using BB.Features.Communication.Utils;
using DynamicConfig;

namespace BB.Features.Communication.Common
{
    public class Signer : SignerBase
    {
        private readonly IRandomBean _randomBean;
        
        private readonly string _secreteHash;

        public Signer(IDynamicConfig dynamicConfig
            , IAuthKeyProvider authKeyProvider
            , IRandomBean randomBean)
            : base(authKeyProvider)
        {
            _randomBean = randomBean;
            _secreteHash = dynamicConfig.Get<string>("communication:secret_hash");
        }

        public override string Sign(string payload)
        {
            var signature = MD5.Hash(payload + _randomBean.Rand + _secreteHash);
            return signature;
        }
    }
}
