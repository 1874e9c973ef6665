/*
 * Authenticated request carrying nothing beyond the base fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Bff.Model
{
    public class ImpressionNewModeRequest:AuthenticatedRequestBase
    {
        
    }
}
