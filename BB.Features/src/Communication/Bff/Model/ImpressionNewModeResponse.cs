/*
 * Response with no fields.
 */
namespace BB.Features.Communication.Bff.Model
{
    public class ImpressionNewModeResponse
    {
    }
}
