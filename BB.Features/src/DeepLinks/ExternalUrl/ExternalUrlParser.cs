/*
 * Recognises deep links whose query has an externalurl parameter. The value is decoded once more
 * and accepted only when it forms an absolute URI with the http or https scheme. A relative path
 * or any other scheme makes TryParse return false with a null result.
 */
using System;
using System.Collections.Generic;
using BB.Features.DeepLinks.Common;
using Core.Http;

namespace BB.Features.DeepLinks.ExternalUrl
{
    public class ExternalUrlParser : IDeepLinkParser
    {
        private const string ExternalUrl = "externalurl";

        public bool TryParse(IReadOnlyDictionary<string, string> data, out DeepLinkInfoBase result)
        {
            if (data.ContainsKey(ExternalUrl))
            {
                var url = UriUtil.Decode(data[ExternalUrl], false);
                if (IsWebUrl(url))
                {
                    result = new ExternalUrlInfo
                    {
                        Url = url
                    };
                    return true;
                }
            }

            result = null;
            return false;
        }

        private static bool IsWebUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
