/*
 * Collected item count and value.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidCollectedDto
    {
        public int items;
        public int value;
    }
}
