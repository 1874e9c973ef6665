/*
 * Appends key=value pairs to a base URL in call order, without escaping keys or values.
 */
using System.Collections.Generic;
using System.Text;

namespace OneConnect.Urls
{
    internal class UrlBuilder
    {
        private readonly string _baseUrl;
        private readonly List<string> _params;

        public UrlBuilder(string baseUrl)
        {
            _baseUrl = baseUrl;
            _params = new List<string>();
        }

        public UrlBuilder WithParam(string key, string value)
        {
            // Duplicate keys are kept; each call adds another pair.
            _params.Add(key + '=' + value);
            return this;
        }

        public string Build()
        {
            // special case to prevent redundant '?' after base URL
            if (_params.Count == 0)
            {
                return _baseUrl;
            }

            var numParams = _params.Count;
            var sb = new StringBuilder(_baseUrl, 2*numParams + 1);

            // The first pair follows '?', the rest '&': a base with a=1 then c=2 gives
            // base?a=1&c=2.
            for (var i = 0; i < numParams; ++i)
            {
                sb.Append(i == 0 ? '?' : '&');
                sb.Append(_params[i]);
            }

            return sb.ToString();
        }
    }
}
