/*
 * Keeps one HttpClient per base address in a static dictionary guarded by sharedLock, and hands
 * the same client to every caller for that address. GetSharedClient creates a client on first use
 * and replaces it after too many requests or 120 minutes. The old client is parked in
 * PendingDisposal instead of being disposed at once. Every 100th call runs CleanupExpiredClients,
 * which disposes parked clients older than five minutes and drops addresses unused for four hours.
 * Instances only store a base address and issue GET requests through the pooled client.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Localization;
using System.Net.Mail;


namespace lornerex.App.Web;

public class bbHttpSharedClient
{
    private static readonly object sharedLock = new object();
    private static readonly Dictionary<Uri, HttpClientInfo> sharedHttpClients = new Dictionary<Uri, HttpClientInfo>();

    // Cleanup constants
    private const int MAX_REQUESTS = 10000;
    /// <summary>
    /// A client is retired once it passes the request count or this age in minutes. An address left
    /// idle for CLEANUP_HOURS is removed entirely.
    /// </summary>
    private const int EXPIRED_MINUTES = 120;
    private const int CLEANUP_HOURS = 4;
    private const int CLEANUP_INTERVAL_REQUESTS = 100;

    // Cleanup counters
    private static int cleanupCounter = 0;

    /// <summary>
    /// Pool entry for one base address. Client is swapped when recycled, while earlier clients wait
    /// in PendingDisposal, so requests still running on them are not cut off at once.
    /// </summary>
    private class HttpClientInfo
    {
        public int RequestsCount { get; set; }
        public HttpClient Client { get; set; }
        public DateTime LastUsed { get; set; }
        public DateTime Created { get; set; } = DateTime.UtcNow;
        public List<(HttpClient client, DateTime addedToDisposal)> PendingDisposal { get; } = new List<(HttpClient, DateTime)>();

        public HttpClientInfo(HttpClient client)
        {
            Client = client;
            Created = DateTime.UtcNow;
            LastUsed = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Falls back to a fixed agent string if reading the app info throws; a missing version becomes
    /// 0.
    /// </summary>
    private static string GetDefaultUserAgent()
    {
        try
        {
            return $"{bbApp.AppInfo.Name}/{bbApp.Version?.Current?.Version ?? 0}";
        }
        catch
        {
            return "bbApp/1.0";
        }
    }

    private static HttpClient CreateNewClient(Uri baseAddress, int timeoutSec = 30, bool ignoreCertificate = false)
    {
        HttpClient httpClient;

        if (ignoreCertificate)
        {
            var handler = new HttpClientHandler
            {
                PreAuthenticate = false,
                ServerCertificateCustomValidationCallback =
                (message, cert, chain, errors) =>
                {
                    return errors == SslPolicyErrors.None;
                }
            };
            httpClient = new HttpClient(handler);
        }
        else
        {
            httpClient = new HttpClient();
        }

        httpClient.BaseAddress = baseAddress;
        httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue
        {
            NoCache = true
        };
        httpClient.Timeout = TimeSpan.FromSeconds(timeoutSec);
        httpClient.DefaultRequestHeaders.Add("User-Agent", GetDefaultUserAgent());

        return httpClient;
    }

    /// <summary>
    /// Callers share the returned client and must not dispose it, because this class disposes it
    /// later. All dictionary and counter changes happen inside sharedLock. CleanupExpiredClients is
    /// called only here, inside the lock, so it takes no lock of its own.
    /// </summary>
    public static HttpClient GetSharedClient(Uri baseAddress)
    {
        lock (sharedLock)
        {
            if (!sharedHttpClients.ContainsKey(baseAddress))
            {
                var newHttpClientInfo = new HttpClientInfo(CreateNewClient(baseAddress));
                sharedHttpClients[baseAddress] = newHttpClientInfo;
            }

            var clientInfo = sharedHttpClients[baseAddress];

            // Automatická obnova klienta při překročení limitů
            if (clientInfo.RequestsCount > MAX_REQUESTS ||
                clientInfo.Created.AddMinutes(EXPIRED_MINUTES) < DateTime.UtcNow)
            {
                // Přidej starého klienta do disposal queue
                clientInfo.PendingDisposal.Add((clientInfo.Client, DateTime.UtcNow));

                // Vytvoř nového klienta
                clientInfo.Client = CreateNewClient(baseAddress);
                // The check runs before the increment, so a client is handed out 10001 times and
                // the 10002nd call replaces it. The old client stays usable until a cleanup
                // disposes it, no sooner than five minutes later.
                clientInfo.Created = DateTime.UtcNow;
                clientInfo.RequestsCount = 0;
            }

            // Update stats
            clientInfo.LastUsed = DateTime.UtcNow;
            clientInfo.RequestsCount++;
            cleanupCounter++;

            // Periodic cleanup of old clients
            if (cleanupCounter >= CLEANUP_INTERVAL_REQUESTS)
            {
                cleanupCounter = 0;
                // Cleanup runs only on this path, so an idle pool keeps its clients until calls
                // resume or ForceCleanup is called.
                CleanupExpiredClients();
            }

            return clientInfo.Client;
        }
    }

    // Metoda pro cleanup starých klientů
    private static void CleanupExpiredClients()
    {
        var now = DateTime.UtcNow;
        var keysToRemove = new List<Uri>();

        foreach (var kvp in sharedHttpClients)
        {
            var clientInfo = kvp.Value;

            // Vypracuj pending disposal
            for (int i = clientInfo.PendingDisposal.Count - 1; i >= 0; i--)
            {
                // Iterating from the end lets RemoveAt drop items without shifting the ones not
                // yet visited. Dispose errors are swallowed so that one failure does not stop the
                // sweep.
                var pending = clientInfo.PendingDisposal[i];
                if (pending.addedToDisposal.AddMinutes(5) < now) // 5 minut pro cleanup pending
                {
                    try
                    {
                        pending.client.Dispose();
                    }
                    catch { }
                    clientInfo.PendingDisposal.RemoveAt(i);
                }
            }

            // Zkontroluj jestli klient není příliš starý
            if (clientInfo.LastUsed.AddHours(CLEANUP_HOURS) < now)
            {
                // Keys are collected here and removed after the loop, because removing from a
                // Dictionary while enumerating it throws.
                keysToRemove.Add(kvp.Key);
            }
        }

        // Remove expired clients
        foreach (var key in keysToRemove)
        {
            var clientInfo = sharedHttpClients[key];
            try
            {
                clientInfo.Client.Dispose();
            }
            catch { }

            // cleanup pending disposal
            foreach (var pending in clientInfo.PendingDisposal)
            {
                try
                {
                    pending.client.Dispose();
                }
                catch { }
            }
            clientInfo.PendingDisposal.Clear();

            sharedHttpClients.Remove(key);
        }
    }

    public static HttpClient GetSharedClient(string baseAddress)
    {
        return GetSharedClient(new Uri(baseAddress));
    }

    public static void ForceCleanup()
    {
        // Disposes every client, including ones callers still hold, so their later requests throw
        // ObjectDisposedException. The next GetSharedClient builds a fresh client.
        lock (sharedLock)
        {
            foreach (var clientInfo in sharedHttpClients.Values)
            {
                try
                {
                    clientInfo.Client?.Dispose();
                }
                catch { }

                foreach (var pending in clientInfo.PendingDisposal)
                {
                    try
                    {
                        pending.client.Dispose();
                    }
                    catch { }
                }
                clientInfo.PendingDisposal.Clear();
            }
            sharedHttpClients.Clear();
        }
    }

    public Uri BaseAddress { get; }

    public bbHttpSharedClient(Uri baseAddress)
    {
        BaseAddress = baseAddress;
    }

    public bbHttpSharedClient(string baseAddress)
    {
        // The literal "/" maps to bbApp.BaseUri when that is set; any other text must form a Uri.
        if (baseAddress == "/" && bbApp.BaseUri != null)
        {
            BaseAddress = bbApp.BaseUri;
        }
        else
        {
            BaseAddress = new Uri(baseAddress);
        }
    }

    public HttpClient GetClient() => GetSharedClient(BaseAddress);

    public async Task<HttpResponseMessage> GetResponseAsync(string uri)
    {
        // ResponseHeadersRead returns once the headers arrive and leaves the body unread. On
        // success the caller owns the response and must dispose it. On failure the body is read
        // into the message, or "?" is used if reading fails, and then the response is disposed
        // before the throw.
        var response = await GetClient().GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);

        if (!response.IsSuccessStatusCode)
        {
            string errContent = "?";
            try
            {
                var errTmp = await response.Content.ReadAsStringAsync();
                if (errTmp != null) errContent = errTmp;
            }
            catch
            {
            }

            response.Dispose();
            throw new Exception($"bbHttpSharedClient.Error : {response.ReasonPhrase} - {errContent}");
        }

        return response;
    }

    public async Task<string> Get_UTF8Async(string uri)
    {
        // ReadAsStringAsync decodes with the charset from the response headers and falls back to
        // UTF-8.
        using (var response = await GetResponseAsync(uri))
            return await response.Content.ReadAsStringAsync();
    }

    public async Task<byte[]> Get_BytesAsync(string uri)
    {
        using (var response = await GetResponseAsync(uri))
            return await response.Content.ReadAsByteArrayAsync();
    }

    public static HttpClient GetSharedClientForUrl(string url)
    {
        var uri = new Uri(url);
        // GetLeftPart(Authority) keeps everything up to the port and drops path, query and
        // fragment, so every URL on the same origin shares one pooled client.
        var baseUri = new Uri(uri.GetLeftPart(UriPartial.Authority));
        return GetSharedClient(baseUri);
    }

    public static async Task<byte[]> DownloadBytesAsync(string url)
    {
        var client = GetSharedClientForUrl(url);

        // GetByteArrayAsync throws HttpRequestException on a non-success status, not the exception
        // GetResponseAsync builds.
        return await client.GetByteArrayAsync(url);
    }
}
