/*
 * Checks a payload against a signature and returns the result as a bool.
 */
namespace BB.Features.Communication.Common
{
    public interface IValidator
    {
        bool Validate(string payload, string signature);
    }
}
