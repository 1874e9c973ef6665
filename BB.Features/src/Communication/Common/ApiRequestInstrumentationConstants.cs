/*
 * Declares a single string constant, DynamicConfig, whose value is dynamicconfig.
 */
namespace BB.Features.Communication.Common
{
    public class ApiRequestInstrumentationConstants
    {
        public const string DynamicConfig = "dynamicconfig";
    }
}
