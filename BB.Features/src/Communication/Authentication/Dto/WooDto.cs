/*
 * Woo data: enabled city ids, three endpoint strings, a meter and a wheel.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class WooDto
    {
        public int[] enabled_cities;

        public string accept_endpoint;

        public string decline_endpoint;

        public string skip_endpoint;

        public MeterDto meter;

        public WheelDto wheel;
    }
}
