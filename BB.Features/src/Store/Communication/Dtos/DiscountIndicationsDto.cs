/*
 * Discount indication: a type string, ribbon and timer flags, and a raw end time.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class DiscountIndicationsDto
    {
        public string type;
        
        public bool show_ribbon;
        
        public bool show_timer;
        
        public long end_time;
    }
}
