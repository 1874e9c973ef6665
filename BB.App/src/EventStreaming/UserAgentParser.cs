/*
 * Extracts a browser name and version from a user-agent string by searching for known tokens in a
 * fixed order. The version is the text that follows the token and one separator. The order matters
 * because tokens overlap; Chrome strings, for example, also contain "Safari", so the more specific
 * tokens are checked first. Unknown agents fall back to splitting the last space-separated segment
 * at its last '/'. The constructor logs any parsing exception and leaves the properties as far as
 * they were set.
 */
using System;
using XLog;

namespace BB.App.EventStreaming
{
    public class UserAgentParser
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(UserAgentParser));
        private class BrowserName
        {
            public const string Chrome = "Chrome";

            public const string Firefox = "Firefox";

            public const string MicrosoftEdge = "Microsoft Edge";

            public const string MicrosoftInternetExplorer = "Microsoft Internet Explorer";

            public const string Opera = "Opera";

            public const string Safari = "Safari";
        }

        /// <summary>
        /// Null input throws inside Parse and is logged, leaving both properties null.
        /// </summary>
        public UserAgentParser(string userAgentString)
        {
            try
            {
                Parse(userAgentString);
            }
            catch (Exception e)
            {
                Log.Error("Couldn't parse user agent string '" + userAgentString + "'", e);
            }
        }

        public string Browser { get; private set; }
        public string BrowserVersion { get; private set; }

        private void Parse(string userAgentString)
        {
            string raw = userAgentString;
            int index;

            if ((index = raw.IndexOf("Edge", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.MicrosoftEdge;
                // The offset skips the token and one separator: for "Edge/18.1" found at index i,
                // the version starts at i+5, giving "18.1".
                BrowserVersion = raw.Substring(index + 5);
            }
            else if ((index = raw.IndexOf("Opera", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.Opera;
                BrowserVersion = raw.Substring(index + 6);

                // When a "Version" token appears anywhere, the text after "Version/" replaces the
                // version taken after "Opera"; the Safari branch below does the same.
                if ((index = raw.IndexOf("Version", StringComparison.Ordinal)) != -1)
                {
                    BrowserVersion = raw.Substring(index + 8);
                }
            }
            else if ((index = raw.IndexOf("OPR", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.Opera;
                BrowserVersion = raw.Substring(index + 4);
            }
            else if ((index = raw.IndexOf("MSIE", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.MicrosoftInternetExplorer;
                BrowserVersion = raw.Substring(index + 5);
            }
            else if ((index = raw.IndexOf("Chrome", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.Chrome;
                BrowserVersion = raw.Substring(index + 7);
            }
            else if ((index = raw.IndexOf("Safari", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.Safari;
                BrowserVersion = raw.Substring(index + 7);

                if ((index = raw.IndexOf("Version", StringComparison.Ordinal)) != -1)
                {
                    BrowserVersion = raw.Substring(index + 8);
                }
            }
            else if ((index = raw.IndexOf("Firefox", StringComparison.Ordinal)) != -1)
            {
                Browser = BrowserName.Firefox;
                BrowserVersion = raw.Substring(index + 8);
            }
            else if (raw.IndexOf("Trident", StringComparison.Ordinal) != -1)
            {
                Browser = BrowserName.MicrosoftInternetExplorer;
                // If "rv:" is absent, IndexOf returns -1 and the version is taken from index 2 of
                // the whole string.
                BrowserVersion = raw.Substring(raw.IndexOf("rv:", StringComparison.Ordinal) + 3);
            }
            else
            {
                // Example: for "Foo Bar/2.0", startBrowser is 4 and the last '/' is at 7, giving
                // Browser "Bar" and BrowserVersion "2.0"; without a '/' after the last space,
                // neither property is set.
                int startBrowser = raw.LastIndexOf(' ') + 1;
                int endBrowser = startBrowser;

                if (startBrowser < (index = raw.LastIndexOf("/", StringComparison.Ordinal)))
                {
                    Browser = raw.Substring(endBrowser, index - endBrowser);
                    BrowserVersion = raw.Substring(index + 1);
                }
            }

            // Cuts the version at its first space and then strips trailing semicolons: "MSIE 10.0;
            // Windows NT" yields "10.0; Windows NT", then "10.0;", then "10.0".
            if (BrowserVersion.Contains(" "))
            {
                BrowserVersion = BrowserVersion.Substring(0, BrowserVersion.IndexOf(" ", StringComparison.Ordinal));
            }

            BrowserVersion = BrowserVersion.TrimEnd(';');
        }
    }
}
