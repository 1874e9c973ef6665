/*
 * A row of tiles from a store update response, with an optional sticky tile, context, pointer and
 * type numbers, PRS, sale, discount and title indicators, an info popup, a coupon id and showing
 * strategies.
 */
using System.Collections.ObjectModel;

namespace BB.Features.Store.Communication.Dtos
{
    public class TileLineDto
    {
        public ReadOnlyDictionary<string, string> context;

        public int pointer;

        public int type;

        public TileDto[] tiles;

        public TileDto sticky_tile;

        public PrsIndicatorDto prs_indicator;

        public SaleDto sale;

        public DiscountIndicationsDto discount_indication;

        public InfoPopupDto info_popup_data;

        public string coupon_uuid;

        public ShowingStrategiesDto showing_strategies;

        public TitleIndicatorDto title_indicator;
    }
}
