/*
 * Wheel sector id, value and integer type.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingWheelSectorDto
    {
        public int id;
        public int value;
        public int type;
    }
}
