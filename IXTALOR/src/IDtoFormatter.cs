/*
 * Turns objects into strings and back; the authorization service uses it for its JSON bodies.
 */
namespace IXTALOR {
    public interface IDtoFormatter {
        string Serialize(object value);
        T Deserialize<T>(string value);
    }
}
