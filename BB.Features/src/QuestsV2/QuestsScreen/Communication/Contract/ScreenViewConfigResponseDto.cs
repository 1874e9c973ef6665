/*
 * Response body of the panel request; when isQuestsAvailable is false, the converter ignores
 * viewConfig and returns no model.
 */
using BB.Features.QuestsV2.QuestsScreen.Communication.Dtos;

namespace BB.Features.QuestsV2.QuestsScreen.Communication.Contract
{
    internal class ScreenViewConfigResponseDto
    {
        public ScreenViewConfigDto viewConfig;
        public bool isQuestsAvailable;
    }
}
