/*
 * Filled from the personal_progressive key in CityModuleDto: asset names, a hidden-mode flag, tier
 * and progress.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class DaubOMeterDto
    {
        public string gfx;

        public string sfx;

        public bool isHiddenMode;

        public int tier;

        public int progress;
    }
}
