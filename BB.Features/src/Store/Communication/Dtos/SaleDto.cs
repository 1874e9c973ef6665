/*
 * Sale ribbon and timer flags with a raw end time, plus a conversion into an IndicationsModel
 * tagged "sale".
 */
using BB.Features.Store.Models;
using BB.MonosyneExt;

namespace BB.Features.Store.Communication.Dtos
{
    public class SaleDto
    {
        public bool show_ribbon;
        
        public bool show_timer;

        public long end_time;
    }

    public static class SaleDtoExtensions
    {
        /// <summary>
        /// Adjusts the end time against ServerTime.Now rather than against a response timestamp.
        /// </summary>
        public static IndicationsModel ToModel(this SaleDto dto)
        {
            return new IndicationsModel(
                "sale",
                dto.show_ribbon,
                dto.show_timer,
                dto.end_time.ToServerAdjustedDateTime(ServerTime.Now));
        }
    }
}
