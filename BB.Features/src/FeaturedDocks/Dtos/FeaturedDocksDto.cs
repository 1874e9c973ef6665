/*
 * Top-level payload holding one dock configuration for slots and one for bingo.
 */
namespace BB.Features.FeaturedDocks.Dtos
{
    public class FeaturedDocksDto
    {
        public FeaturedDockDto slots;
        public FeaturedDockDto bingo;
    }
}
