/*
 * Config object holding a time value and a flag for whether this tutorial was shown.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Credits
{
    public class PrsMultiplierTutorial : GameConfigBase
    {
        public int time;
        public bool IsShown;
    }
}
