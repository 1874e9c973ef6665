/*
 * Checks that rounded linear interpolation lands exactly on a large end value.
 */
using BB.MonosyneExt.Utils;
using Xunit;

namespace BB.Tests
{
    public class TweensTests
    {
        [Fact]
        public void Rounded_interpolation_of_a_large_balance_ends_on_the_exact_balance()
        {
            // Start 123456789, change 1 and progress 1 must give 123456790; a float keeps only
            // about seven significant digits, so summing in float would land on a nearby value
            // instead.
            Assert.Equal(123456790L, Tweens.LinearWithRounding(123456789L, 1L, 1f));
        }
    }
}
