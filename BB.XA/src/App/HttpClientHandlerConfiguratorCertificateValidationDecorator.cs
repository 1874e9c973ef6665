/*
 * Wraps another handler configurator. It runs that configurator first, then sets the handler's
 * server certificate validation callback to one that logs any TLS policy errors. The callback
 * accepts the certificate when there are no errors, or when the shared TLS certificate manager's
 * policy is AlwaysApprove.
 */
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using XLog;

namespace BB.App
{
    public class HttpClientHandlerConfiguratorCertificateValidationDecorator : Core.Http.IHttpClientHandlerConfigurator
    {
        private readonly Core.Http.IHttpClientHandlerConfigurator _httpClientHandlerConfigurator;
        private readonly ITlsCertificateManager _tlsCertificateManager;

        public HttpClientHandlerConfiguratorCertificateValidationDecorator(Core.Http.IHttpClientHandlerConfigurator httpClientHandlerConfigurator, ITlsCertificateManager tlsCertificateManager)
        {
            _httpClientHandlerConfigurator = httpClientHandlerConfigurator;
            _tlsCertificateManager = tlsCertificateManager;
        }

        public void Configure(HttpClientHandler httpClientHandler)
        {
            // The inner configuration runs first, so the callback assigned below replaces any
            // callback it set.
            _httpClientHandlerConfigurator.Configure(httpClientHandler);
            
            httpClientHandler.ServerCertificateCustomValidationCallback = ErrorsValidationCallback;
        }

        private bool ErrorsValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            bool errors = sslPolicyErrors != SslPolicyErrors.None;

            if (errors)
            {
                LogManager.Default.GetLogger("HttpClientHandlerConfiguratorCertificateValidationDecorator").Warn($"Couldn't validate certificate of {sender} - {sslPolicyErrors}. Certificate: {certificate}");
            }

            // The policy is read on every validation, so a later Setup on the manager also affects
            // handlers configured earlier. For example, errors of RemoteCertificateNameMismatch
            // under any other policy return false.
            return _tlsCertificateManager.CertificateErrorHandlingPolicy == CertificateErrorHandlingPolicy.AlwaysApprove || !errors;
        }
    }
}
