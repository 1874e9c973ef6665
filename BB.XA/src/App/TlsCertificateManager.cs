/*
 * Holds the certificate error policy that the HTTP validation callback reads on each check. The
 * policy is set from config or directly through Setup, and keeps the enum's default value until
 * then.
 */
using DynamicConfig;

namespace BB.App
{
    public class TlsCertificateManager : ITlsCertificateManager
    {
        public CertificateErrorHandlingPolicy CertificateErrorHandlingPolicy { get; private set; }
        
        public void InitializeFromConfig(IDynamicConfig dynamicConfig)
        {
            Setup(dynamicConfig.Get<CertificateErrorHandlingPolicy>("http:tls_cert_error_policy"));
        }

        public void Setup(CertificateErrorHandlingPolicy policy)
        {
            CertificateErrorHandlingPolicy = policy;
        }
    }
}
