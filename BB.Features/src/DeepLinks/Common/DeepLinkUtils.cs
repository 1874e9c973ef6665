/*
 * Detects and unwraps push deep links that carry the real link inside a uri or ab_uri query
 * parameter. Both methods parse the query the same way and treat a parsing exception as "not this
 * format", returning the link unchanged or false.
 */
using System;
using Core.Http;

namespace BB.Features.DeepLinks.Common
{
    public class DeepLinkUtils
    {
        private const string AppboyFirstFormatPushDeeplink = "ab_uri";
        private const string AppboySecondFormatPushDeeplink = "uri";

        public static string EscapeAppboyDeepLink(string link)
        {
            try
            {
                var map = UriUtil.ParseQueryString(link, false);
                // When the query holds both keys, the value under uri wins over ab_uri.
                if (map.TryGetValue(AppboySecondFormatPushDeeplink, out string escapedLink)
                    || map.TryGetValue(AppboyFirstFormatPushDeeplink, out escapedLink))
                {
                    return escapedLink;
                }
            }
            catch (Exception)
            {
                return link;
            }

            return link;
        }


        public static bool IsAppboyDeepLinkFormat(string link)
        {
            try
            {
                var map = UriUtil.ParseQueryString(link, false);
                return map.ContainsKey(AppboySecondFormatPushDeeplink) || map.ContainsKey(AppboyFirstFormatPushDeeplink);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
