/*
 * Star amount held as a 64-bit value, plus progress.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StarsProgressDto
    {
        public long stars_amount;
        public int progress;
    }
}
