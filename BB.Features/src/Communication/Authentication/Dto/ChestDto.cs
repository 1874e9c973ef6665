/*
 * Holds a single chest level, which stays 0 when the payload omits it.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class ChestDto
    {
        public int level;
    }
}
