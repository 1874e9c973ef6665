/*
 * Response body of the daily tab request, with the tab data nested under dailyTab.
 */
using BB.Features.QuestsV2.QuestsScreen.Communication.Dtos;

namespace BB.Features.QuestsV2.QuestsScreen.Communication.Contract
{
    internal class DailyTabDataResponseDto
    {
        public DailyTabDto dailyTab;
    }
}
