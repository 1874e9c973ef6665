/*
 * Contract for logging named events, optionally with a value to sum and string parameters, plus an
 * UpdateLogger call taking a token.
 */
namespace Facebook.Common
{
    using System.Collections.Generic;

    public interface IAppEvents
    {
        void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null);
        void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null);
        void UpdateLogger(string token);
    }
}
