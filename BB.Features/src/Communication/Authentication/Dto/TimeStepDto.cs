/*
 * String id with a time value.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TimeStepDto
    {
        public string id;
        public int time;
    }
}
