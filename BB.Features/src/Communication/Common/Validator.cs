/*
 * Checks a signature by comparing MD5.Hash of the payload, _randomBean.Rand and a configured
 * secret against it, scanning every shared character.
 */
using BB.Features.Communication.Utils;
using DynamicConfig;

namespace BB.Features.Communication.Common
{
    public class Validator : IValidator
    {
        private readonly IRandomBean _randomBean;

        private readonly string _secreteHash;

        public Validator(IRandomBean randomBean, IDynamicConfig dynamicConfig)
        {
            _randomBean = randomBean;
            _secreteHash = dynamicConfig.Get<string>("communication:secret_hash");
        }

        public bool Validate(string payload, string signature)
        {
            // A signature matches only if built from these three parts in this order.
            return FixedTimeEquals(MD5.Hash(payload + _randomBean.Rand + _secreteHash), signature);
        }

        internal static bool FixedTimeEquals(string expected, string actual)
        {
            if (expected == null || actual == null)
            {
                // Both null gives true; exactly one null gives false.
                return expected == actual;
            }

            // Seeding with the length XOR keeps a prefix from matching: "ab" against "abc" gives 2
            // ^ 3 = 1.
            var diff = expected.Length ^ actual.Length;
            for (var i = 0; i < expected.Length && i < actual.Length; i++)
            {
                diff |= expected[i] ^ actual[i];
            }

            return diff == 0;
        }
    }
}
