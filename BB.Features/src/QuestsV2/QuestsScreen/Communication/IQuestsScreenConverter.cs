/*
 * Converts the API's view config and daily tab response DTOs into the model types that the
 * communication service returns.
 */
using BB.Features.QuestsV2.QuestsScreen.Communication.Contract;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Communication
{
    internal interface IQuestsScreenConverter
    {
        QuestsScreenViewConfigModel ConvertToViewConfigModel(ScreenViewConfigResponseDto response);

        DailyTabModel ConvertToDailyTabModel(DailyTabDataResponseDto response);
    }
}
