/*
 * Featured-system config holding one flag that switches the Christmas lobby decoration on.
 */
using BB.Features.FeaturedSystem.Dto;


namespace BB.Features.Decoration.Christmas.FeaturedSystemConfiguration
{
    public class ChristmasDecorationConfig : GameConfigBase
    {
        public bool enabled;
    }
}
