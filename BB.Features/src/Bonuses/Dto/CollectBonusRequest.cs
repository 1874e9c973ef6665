/*
 * Request body that names the bonus to collect by its id.
 */
using System;

namespace BB.Features.Bonuses.Dto
{
    public class CollectBonusRequest
    {
        public String bonusId;
    }
}
