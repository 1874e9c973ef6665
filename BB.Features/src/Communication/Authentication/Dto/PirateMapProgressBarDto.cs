/*
 * Size and progress of the pirate map bar.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateMapProgressBarDto
    {
        public int size;
        public int progress;
    }
}
