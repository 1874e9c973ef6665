/*
 * Empty class with no members of its own, serving only as a base type.
 */
namespace BB.Features.FeaturedSystem.Dto
{
    public class GameConfigBase
    {

    }
}
