/*
 * Pairs an int id with an int amt, both 0 when the payload omits them.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class CollectionDto
    {
        public int id;

        public int amt;
    }
}
