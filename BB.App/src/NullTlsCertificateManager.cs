/*
 * A certificate manager that always reports the Ignore policy for certificate errors.
 * Configuration and Setup calls do nothing, so the reported policy never changes.
 */
using DynamicConfig;

namespace BB.App
{
    public class NullTlsCertificateManager : ITlsCertificateManager
    {
        public CertificateErrorHandlingPolicy CertificateErrorHandlingPolicy => CertificateErrorHandlingPolicy.Ignore;

        public void InitializeFromConfig(IDynamicConfig dynamicConfig)
        {
        }

        public void Setup(CertificateErrorHandlingPolicy policy)
        {
        }
    }
}
