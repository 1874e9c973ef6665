/*
 * One daily quest tile as received from the server. The three style views and the deep link may be
 * null, and each then converts to a null model. The skin selects the tile's asset folder.
 */
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.QuestsV2.QuestsScreen.Communication.Dtos
{
    internal class DailyTileDto
    {
        public string id;
        public string skin;
        public bool isCompleted;
        public StyleUiDto titleView;
        public StyleUiDto targetView;
        public TileProgressDto progress;
        public StyleUiDto promisedReward;
        public TileGameLinkDto deepLink;
    }
}
