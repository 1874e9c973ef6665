/*
 * Downloads a page and reads its Open Graph meta tags into a dictionary keyed by property name,
 * such as og:title. The whole response is HTML-decoded before the regex runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Core.Http;

namespace BB.Features.Feed
{
    internal class OpenGraphParametersProvider : IOpenGraphParametersProvider
    {
        /// <summary>
        /// Group 1 captures the og: property name and group 2 captures the content, which may span
        /// line breaks. The property attribute must come before content for a tag to match.
        /// </summary>
        private static readonly Regex
            OgProperty =
                new Regex("<meta\\s+property=\\\"(og:.+?)\"\\s+content=\\\"((.|[\\n\\r])*?)\"\\s*.*>");

        private readonly HttpClientFactory _httpClientFactory;

        public OpenGraphParametersProvider(HttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public async Task<Dictionary<string, string>> GetPropertiesAsync(string url)
        {
            using (HttpClient httpClient = _httpClientFactory.Create())
            {
                string page = WebUtility.HtmlDecode(await httpClient.GetStringAsync(url).ConfigureAwait(false));
                // When a property appears more than once, only the content of its first match is
                // kept, so duplicates never make ToDictionary throw.
                return OgProperty.Matches(page).OfType<Match>()
                    .GroupBy(i => i.Groups[1].Value)
                    .ToDictionary(g => g.Key, g => g.First().Groups[2].Value);
            }
        }
    }
}
