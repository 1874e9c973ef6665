/*
 * CanConvert checks an integer error code, while Convert maps a text description to an integer
 * code.
 */
namespace BB.Features.ErrorHandling
{
    public interface IErrorDescriptionToErrorCodeConverter
    {
        bool CanConvert(int errorCode);

        int Convert(string errorDescription);
    }
}
