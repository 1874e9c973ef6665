/*
 * Levels with progress.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingStateDto
    {
        public ThanksgivingLevelDto[] levels;
        public ThanksgivingProgressDto progress;
    }
}
