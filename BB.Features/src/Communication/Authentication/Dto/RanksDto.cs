/*
 * Flag for whether the rank list is collapsed.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class RanksDto
    {
        public bool isRankListCollapsed;
    }
}
