/*
 * Read-only view of a connection target: addresses, credential, client info, extra params and
 * proxy. The With methods produce endpoints with a new session, address or proxy, and the
 * authorization service returns the WithSession result carrying a granted session.
 */
using System;
using System.Collections.Generic;
using IXTALOR.Authorization;
using IXTALOR.Dto;

namespace IXTALOR.Nucleus.Endpoint {
    public interface IConnectionEndpoint {
        string Host { get; }
        bool Secure { get; }
        string Destination { get; }
        string SessionId { get; }
        string AccessToken { get; }
        Uri AuthUri { get; }
        Uri Uri { get; }
        ClientInfo ClientInfo { get; }
        Dictionary<string, string> ExtraParams { get; }

        string ProxyHost { get; }
        int ProxyPort { get; }
        bool HasProxy { get; }

        IConnectionEndpoint WithSession(string sessionId);
        IConnectionEndpoint WithAddress(string address, string sessionId);
        IConnectionEndpoint WithProxy(string host, int port);
    }
}
