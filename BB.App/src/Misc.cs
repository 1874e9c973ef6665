/*
 * Shared app types: completion results, TLS certificate error policies, a root event handler that
 * sends events and reports the handled ones, and a certificate manager set up either from dynamic
 * config or from an explicit policy.
 */
using System;
using BB.Controllers;

namespace BB.App
{
    public enum CompleteResult
    {
        SocialLogin,
        Logout,
        Reconnect
    }

    public enum CertificateErrorHandlingPolicy
    {
        Fail,
        Ignore,
        AlwaysApprove,
    }

    public interface IRootEventHandler
    {
        event Action<IEvent> EventHandled;

        void SendEvent(IEvent e);
    }

    public interface ITlsCertificateManager
    {
        CertificateErrorHandlingPolicy CertificateErrorHandlingPolicy { get; }

        void InitializeFromConfig(global::DynamicConfig.IDynamicConfig dynamicConfig);

        void Setup(CertificateErrorHandlingPolicy policy);
    }
}
