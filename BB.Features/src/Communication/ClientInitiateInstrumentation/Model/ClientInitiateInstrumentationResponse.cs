/*
 * Carries no fields, so callers have no response data to read.
 */
namespace BB.Features.Communication.ClientInitiateInstrumentation.Model
{
    public class ClientInitiateInstrumentationResponse
    {
    }
}
