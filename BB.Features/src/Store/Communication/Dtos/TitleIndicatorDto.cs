/*
 * Whether to show an extra percentage, and its text.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class TitleIndicatorDto
    {
        public bool show_extra_percent;
        
        public string extra_percent;
    }
}
