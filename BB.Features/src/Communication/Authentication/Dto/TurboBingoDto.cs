/*
 * Enable flag and ball call delay.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TurboBingoDto
    {
        public bool enabled;
        public int ball_call_delay;
    }
}
