/*
 * Size and progress of a pirate progress bar.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateProgressBarDto
    {
        public int size;
        public int progress;
    }
}
