/*
 * Checks a payload's signature by hashing the configured secret followed by the payload and
 * comparing the result with the given signature.
 */
using BB.Features.Communication.Common;
using BB.Features.Communication.Utils;
using DynamicConfig;

namespace BB.Features.Communication.StaticData
{
    public class StaticDataValidator : IValidator
    {
        private readonly string _secreteHash;

        public StaticDataValidator(IDynamicConfig dynamicConfig)
        {
            // Read once here, so this instance keeps that value.
            _secreteHash = dynamicConfig.Get<string>("communication:secret_hash");
        }

        public bool Validate(string payload, string signature)
        {
            return Validator.FixedTimeEquals(MD5.Hash(_secreteHash + payload), signature);
        }
    }
}
