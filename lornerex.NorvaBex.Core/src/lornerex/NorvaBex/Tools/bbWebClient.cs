/*
 * Wraps HTTP GET and ASMX-style POST calls around one static HttpClient that every instance
 * shares. CompleteUri puts an optional Host in front of each relative path. The GetResponse
 * methods throw on any non-success status, with the reply body included in the message. The Get_
 * helpers then read and dispose the response. WebServiceAsync posts form fields and turns the XML
 * reply into a .NET value chosen by its root element. bbWebUrlParams builds the query text that
 * callers can append to a path.
 */
namespace lornerex.NorvaBex.Tools;

using System;

/// <summary>
/// The leading '?' comes from the first Add, not the constructor, so Result is an empty string
/// until something is added.
/// </summary>
public class bbWebUrlParams
{
    private readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();

    public string Result { get => sb.ToString(); }

    public void Add(string name, string value)
    {
        if (sb.Length == 0)
        {
            sb.Append('?');
        }
        else
        {
            sb.Append('&');
        }
        sb.Append(name);
        sb.Append('=');
        // Only the value is escaped; the name is appended as given. For example, Add("a","x y")
        // then Add("b","1") gives "?a=x%20y&b=1". A null value throws, because EscapeDataString
        // rejects null.
        sb.Append(System.Uri.EscapeDataString(value));
    }

    public override string ToString()
    {
        return Result;
    }
}


public class bbWebClient
{

#region "SharedHttpClient"

    static System.Net.Http.HttpClient _httpClient;

    /// <summary>
    /// Created on first access and kept for the process. Every request from every instance uses the
    /// no-cache header and the 20-second timeout.
    /// </summary>
    public static System.Net.Http.HttpClient SharedHttpClient
    {
        get
        {
            if (_httpClient == null)
            {
                _httpClient = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler
                {
                    PreAuthenticate = false
                });
                _httpClient.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue() { NoCache = true };
                _httpClient.Timeout = TimeSpan.FromSeconds(20);
            }
            return _httpClient;
        }
    }

# endregion


#region "HttpMessageHandler"

    System.Net.Http.HttpMessageHandler _HttpMessageHandler;

    public System.Net.Http.HttpMessageHandler HttpMessageHandler
    {
        get
        {
            return _HttpMessageHandler;
        }
        private set
        {
            _HttpMessageHandler = value;
        }
    }

# endregion


    string _Host;

    public string Host
    {
        get
        {
            return _Host;
        }
        set
        {
            _Host = value;
        }
    }

    public bbWebClient() : base()
    {
    }

    public bbWebClient(string host) : this()
    {
        Host = host;
    }

    /// <summary>
    /// With Host null the uri is returned unchanged. Otherwise Host is put in front, and the
    /// d.hb.돥() text is inserted between them unless uri already begins with it.
    /// </summary>
    public string CompleteUri(string uri)
    {
        if (Host != null)
        {
            if (uri.StartsWith(d.hb.돥()))
            {
                uri = Host + uri;
            }
            else
            {
                uri = Host + d.hb.돥() + uri;
            }
        }
        return uri;
    }

    /// <summary>
    /// On success the caller owns the returned response and must dispose it. On failure the
    /// response is disposed here before the exception is thrown.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> GetResponseAsync(string uri)
    {
        uri = CompleteUri(uri);
        // ResponseHeadersRead returns once headers arrive, leaving the body unread on the open
        // response for the caller to consume.
        var response = await SharedHttpClient.GetAsync(uri, System.Net.Http.HttpCompletionOption.ResponseHeadersRead);
        if (!response.IsSuccessStatusCode)
        {
            var t = d.hb.돉();
            // Failing to read the body must not hide the status error, so read errors are
            // swallowed and the d.hb.돉() text is used instead.
            try
            {
                var _t = response.Content.ReadAsStringAsync().Result;
                if (_t != null)
                {
                    t = _t;
                }
            }
            catch
            {
            }
            response.Dispose();
            throw new Exception(d.hb.돑() + response.ReasonPhrase + d.hb.돈() + t);
        }
        return response;
    }

    /// <summary>
    /// The using block disposes the response after the body is fully read into the string.
    /// </summary>
    public async System.Threading.Tasks.Task<string> Get_UTF8Async(string uri)
    {
        using (var response = await GetResponseAsync(uri))
        {
            var task = response.Content.ReadAsStringAsync();
            return await task;
        }
    }

    public async System.Threading.Tasks.Task<byte[]> Get_BytesAsync(string uri)
    {
        using (var response = await GetResponseAsync(uri))
        {
            var task = response.Content.ReadAsByteArrayAsync();
            return await task;
        }
    }

    /// <summary>
    /// Blocking twin of GetResponseAsync with the same ownership and error rules.
    /// </summary>
    public System.Net.Http.HttpResponseMessage GetResponse(string uri)
    {
        uri = CompleteUri(uri);
        var task = SharedHttpClient.GetAsync(uri, System.Net.Http.HttpCompletionOption.ResponseHeadersRead);
        // Task.Result wraps transport failures and timeouts in an AggregateException, unlike the
        // awaited version.
        var response = task.Result;
        if (!response.IsSuccessStatusCode)
        {
            var t = d.hb.돉();
            try
            {
                var _t = response.Content.ReadAsStringAsync().Result;
                if (_t != null)
                {
                    t = _t;
                }
            }
            catch
            {
            }
            response.Dispose();
            throw new Exception(d.hb.돑() + response.ReasonPhrase + d.hb.돈() + t);
        }
        return response;
    }

    /// <summary>
    /// ReadAsStringAsync decodes with the charset declared in the response's content headers when
    /// one is present.
    /// </summary>
    public string Get_UTF8(string uri)
    {
        using (var response = GetResponse(uri))
        {
            var task = response.Content.ReadAsStringAsync();
            task.Wait();
            return task.Result;
        }
    }

    public byte[] Get_Bytes(string uri)
    {
        using (var response = GetResponse(uri))
        {
            var task = response.Content.ReadAsByteArrayAsync();
            task.Wait();
            return task.Result;
        }
    }

    public const string UserNameElement = "UserName";

    public const string PasswordElement = "Password";

    /// <summary>
    /// Calls a method of an ASMX web service by HTTP POST (form fields) and returns its result:
    /// text, bytes (Base64), a number, a flag or a company info, by the reply's root element.
    /// </summary>
    public async System.Threading.Tasks.Task<object> WebServiceAsync(string service, string method, params WebParm[] parms)
    {
        // Form fields keep the order of parms. Passing no parms posts an empty form.
        var fields = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
        foreach (var parm in parms)
        {
            fields.Add(new System.Collections.Generic.KeyValuePair<string, string>(parm.Name, parm.ValueText));
        }
        string xml;
        using (var response = await SharedHttpClient.PostAsync(CompleteUri(service + "/" + method), new System.Net.Http.FormUrlEncodedContent(fields)))
        {
            // The body is read before the status check, so an error message can include the
            // service's fault text.
            xml = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(d.hb.돑() + response.ReasonPhrase + d.hb.돈() + xml);
            }
        }
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml(xml);
        var root = doc.DocumentElement;
        // Conversion depends on the root's local name, not its namespace. For example, a reply of
        // <int>42</int> returns a boxed 42. Parsing uses the invariant culture, and bool.Parse
        // accepts "true" or "false" in any case.
        switch (root.LocalName)
        {
            case "string": return root.InnerText;
            case "base64Binary": return Convert.FromBase64String(root.InnerText);
            case "int": return int.Parse(root.InnerText, System.Globalization.CultureInfo.InvariantCulture);
            case "boolean": return bool.Parse(root.InnerText);
            case nameof(lornerex.DBR00.Server.API.CompanyInfo):
                // The root's namespace is passed as the serializer's default namespace, so a
                // CompanyInfo element in that namespace deserializes without extra mapping.
                return new System.Xml.Serialization.XmlSerializer(typeof(lornerex.DBR00.Server.API.CompanyInfo), root.NamespaceURI).Deserialize(new System.Xml.XmlNodeReader(root));
            // Any other root element yields null rather than an error, so callers must check for
            // null.
            default: return null;
        }
    }

}
