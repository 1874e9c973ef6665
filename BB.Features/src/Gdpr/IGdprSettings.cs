/*
 * GDPR switches, of which CheckWasPerformed is the only settable member. ServiceUrl returns a
 * string built from app key, user id and session id.
 */
namespace BB.Features.Gdpr {
    public interface IGdprSettings {
        bool Enabled { get; }
        bool CheckWasPerformed { get; set; }
        int Timeout { get; }
        
        string ServiceUrl(string appKey, string userId, string sessionId);
    }
}
