/*
 * Current item count plus an optional old count and a show flag; old is null, not zero, when
 * absent.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class ItemsOnCardsDto
    {
        public int current;
        public int? old;
        public bool show;
    }
}
