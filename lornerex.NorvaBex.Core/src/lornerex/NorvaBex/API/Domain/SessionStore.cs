using System.Collections.Concurrent;
using System.Reflection;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Domain
{
    /// <summary>
    /// The sessions of the in-process core: a login adds one under a new token, the calls look the
    /// user up by the token, a logout removes it.
    /// </summary>
    internal sealed class SessionStore
    {
        internal sealed class Session
        {
            public string Token { get; init; } = "";
            public string User { get; init; } = "";
            public DateTime Created { get; init; }
        }

        private readonly ConcurrentDictionary<string, Session> sessions = new(StringComparer.Ordinal);

        public Session Add(string user)
        {
            var session = new Session { Token = Guid.NewGuid().ToString("N"), User = user ?? "", Created = DateTime.UtcNow };
            sessions[session.Token] = session;
            return session;
        }

        /// <summary>The session of the token, or null for an unknown or empty token.</summary>
        public Session? User(string token)
            => !string.IsNullOrEmpty(token) && sessions.TryGetValue(token, out var session) ? session : null;

        public void Remove(string token)
        {
            if (!string.IsNullOrEmpty(token)) sessions.TryRemove(token, out _);
        }
    }
}

namespace lornerex.NorvaBex.API.Registration
{
    /// <summary>
    /// The report builders the core offers, under the name the core uses for the report engine
    /// manager.
    /// </summary>
    internal sealed class ReportRegistry : lornerex.NorvaBex.Core.Engine.ReportEngineManager
    {
        public void Add(Assembly assembly) => ExtractEngines(assembly);

        public List<ReportInfo> Get(string? language) => GetReportInfos(language);

        /// <summary>The reports in the default language, as the report queue worker lists them.</summary>
        public List<ReportInfo> GetDefaultReportInfos() => GetReportInfos(null);

        /// <summary>Builds a report for the report queue worker; the token is the one the report reads its data with.</summary>
        public Task BuildReportAsync(string reportId, Interface.API_WELMERIO_INTERFACE api, string token, List<ReportParam> prms, System.IO.Stream stream, ReportResult result)
            => BuildAsync(reportId, api, token, prms, stream, result);
    }
}
