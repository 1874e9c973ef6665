/*
 * Result of a successful load, holding the provider name the SDK reported in OnLoaded.
 */
namespace Telrania.AdManagement
{
    public class LoadVideoResult
    {
        public readonly string ProviderName;

        public LoadVideoResult(string providerName)
        {
            ProviderName = providerName;
        }
    }
}
