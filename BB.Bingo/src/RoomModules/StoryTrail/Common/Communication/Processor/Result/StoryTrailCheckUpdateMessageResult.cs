/*
 * Result of a city update check. On success it carries the city modules payload; an error message
 * passed to the base class makes IsSuccess false.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result
{
    internal class StoryTrailCheckUpdateMessageResult : StoryTrailMessageResult
    {
        /// <summary>
        /// Shared success instance with a null CityModulesDto and no error message.
        /// </summary>
        public static readonly StoryTrailCheckUpdateMessageResult Success = new StoryTrailCheckUpdateMessageResult();
        public readonly CityModuleDto CityModulesDto;
        public StoryTrailCheckUpdateMessageResult(CityModuleDto cityModulesDto = null, string errorMessage = null) :
            base(errorMessage)
        {
            CityModulesDto = cityModulesDto;
        }
    }
}
