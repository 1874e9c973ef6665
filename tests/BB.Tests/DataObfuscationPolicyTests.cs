/*
 * Checks that masking a URI query keeps the parameter name and only the last characters of its
 * value.
 */
using BB.Logging;
using Xunit;

namespace BB.Tests
{
    public class DataObfuscationPolicyTests
    {
        [Fact]
        public void A_query_value_with_base64_padding_is_masked_but_its_last_characters()
        {
            // The 12-character value becomes 8 asterisks followed by its last 4 characters, with
            // the "==" padding counted among those 4.
            Assert.Equal("token=********IQ==", DataObfuscationPolicy.ObfuscateUriQuery("token=c2VjcmV0IQ=="));
        }
    }
}
