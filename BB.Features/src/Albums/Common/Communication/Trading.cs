/*
 * Single switch, read by IsTradingEnabled, that tells whether album trading is on.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class Trading
    {
        public bool enabled;
    }
}
