/*
 * Authenticated request naming the city whose tutorial was finished.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Bff.Model
{
    public class FinishTutorialRequest : AuthenticatedRequestBase
    {
        public int cityId;
    }
}
