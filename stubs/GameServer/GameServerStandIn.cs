// Stand-in for the game's server (plain stand-in, nothing of the real server is rebuilt): a local HTTP listener on the
// address a setting gives (this machine); it answers the paths it knows with plain values in the game's own DTO shapes
// and keeps every request it received, so a run or a test can see what the game sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// One request the stand-in received.
    /// </summary>
    public sealed class ReceivedRequest
    {
        public string Method { get; init; }
        public string Path { get; init; }
        public IReadOnlyDictionary<string, string> Headers { get; init; }
        public string Body { get; init; }
    }

    /// <summary>
    /// The game server on this machine. Answers are looked up by method and path; a path it does not know gets 404.
    /// </summary>
    public sealed class GameServerStandIn : IDisposable
    {
        /// <summary>Crash and error reports (the crash reporting settings' endpoint points here).</summary>
        public const string CrashReportsPath = "/crashes";

        /// <summary>The game's configuration (the "ProdConfigUrl" setting points here).</summary>
        public const string ConfigPath = "/mobile_assets/Prod.yml";

        /// <summary>Event stream batches (the configuration's event_streaming:service_url).</summary>
        public const string EventsPath = "/events";

        /// <summary>The game server's API (the configuration's stage_data:base_url and server_version).</summary>
        public const string ApiPath = "/api/";

        /// <summary>The remote assets' packages (stage_data:assets_url and assets_path, for the game's 720 resolution).</summary>
        public const string AssetsPath = "/assets/720/";

        /// <summary>The remote assets' version files (stage_data:assets_versions_url and _path, for the game's 720 resolution).</summary>
        public const string AssetsVersionsPath = "/assets/versions/4.66.1/720/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<(string, string), (int Status, byte[] Body)> _answers = new Dictionary<(string, string), (int, byte[])>();
        private readonly Dictionary<string, (string Data, int Code)> _apiAnswers = new Dictionary<string, (string, int)>();
        private readonly SortedSet<string> _assetPackages = new SortedSet<string>(StringComparer.Ordinal);
        private uint _seed;
        private readonly List<ReceivedRequest> _requests = new List<ReceivedRequest>();
        private readonly object _sync = new object();

        /// <param name="baseUrl">The server address from the caller's setting, e.g. "http://localhost:8765/".</param>
        public GameServerStandIn(string baseUrl)
        {
            BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            _listener.Prefixes.Add(BaseUrl);
            Answer("POST", CrashReportsPath, 200, "{}");
            Answer("POST", EventsPath, 200, "{}");
            Answer("GET", ConfigPath, 200, CreateConfig(BaseUrl));
            // The remote assets' version and map (ListAssetPackages): the packages the start path asks the server for (the
            // bingo map's, the friends sync and the inventory the start preloads, the lobby's teams config and map tutorial).
            Answer("GET", AssetsVersionsPath + "resources.version", 200, "1");
            ListAssetPackages(new[] { "dynamic/maps/bingo", "dynamic/features/friend_center/sync_popup", "dynamic/features/friend_center/sync_friends", "dynamic/features/inventory/inventory",
                "dynamic/features/teams/create_team", "dynamic/features/ftue/map_tutorial" });
            // Guest authentication: the guest's account (its map holds one bingo section; with none, MapSectionsManager's range 0..-1 throws).
            AnswerApi("auth/index", "{\"state\":1,\"static_data_version\":\"1\",\"oneReward\":{\"active\":false},\"oneRewardTiers\":[],\"accounts\":[{\"game\":{\"user_id\":4711,\"timestamp\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ",\"name\":\"Guest\",\"map\":{\"bingo_sections\":[{\"id\":1,\"asset\":\"section_1\",\"order\":1}],\"islands\":[]},\"albums\":{\"visibility\":{\"friend_albums\":[]}},"
                + "\"badges\":[],\"badges_visibility\":[],\"badges_board\":{},\"collections\":[],\"city_tickets\":[],\"city_progress\":{},\"city_completed\":{},"
                + "\"city_stars\":{\"cities\":{}},\"city_data\":[],\"activeCities\":[],\"levels\":[],\"powerups\":{},\"daily_bonus\":{},\"tournaments\":[],\"client_feature_state\":{},"
                + "\"ftue\":{\"segmentId\":0,\"uncompletedSteps\":[],\"enabledFeatures\":[],\"stepsContext\":{}}},\"platform\":{\"userId\":\"guest-4711\",\"sessionId\":\"session-1\",\"randomSeed\":{seed}},\"oAuth\":{\"type\":0}}]}");
            // The session's update check: the guest's balances (zero, no boosts) and nothing new.
            AnswerApi("user/checkUpdates", "{\"header\":{\"xp\":0,\"coins\":0,\"credits\":0,\"keys\":0,\"boosts\":[]},\"features\":[],\"rewards\":[],\"cards_played\":0,\"city_data\":[],\"daily_bonus\":{},\"client_feature_state\":{},\"timestamp\":"
                + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}");
            // The guest's tier multipliers: none.
            AnswerApi("user/getMultipliers", "{\"tier_multipliers\":{}}");
            // The static data (no envelope: its version and the data, signed with the secret hash before the payload).
            const string staticData = "{\"achievements\":[],\"language\":[],\"boost_type\":{},\"cities\":[{\"id\":1,\"name\":\"Tournament\",\"is_tournament\":true,\"city_level\":[],\"tiers\":[],\"collections\":[],\"winning_patterns\":[],\"next_city_ids\":[],\"previous_city_ids\":[]}],\"milestones\":[],\"map_cities_sequence\":[],"
                + "\"milestones_order\":[],\"collections\":[],\"daubers\":[],\"powerups\":[{\"id\":\"15\",\"icon\":\"placeholder\"},{\"id\":\"16\",\"icon\":\"placeholder\"}],\"frames\":[],\"countries\":[],\"levels\":[],\"smilies\":[],"
                + "\"city_achievements\":[],\"city_config\":{},\"local_mobile_notifications\":[],\"map_sections\":{},\"config\":{},\"slots\":{\"machines\":[]}}";
            Answer("GET", ApiPath + "staticData", 200, $"{{\"sig\":\"{Md5(SecretHash + staticData)}\",\"version\":\"1\",\"payload\":{staticData}}}");
        }

        public string BaseUrl { get; }

        /// <summary>
        /// Adds packages to the map of the remote assets (the game's binary map: a version byte, the count, each id and
        /// version) and serves each as a blank package (one zero byte: the game checks only that it is not empty). A
        /// package the game holds itself is not downloaded.
        /// </summary>
        public void ListAssetPackages(IEnumerable<string> ids)
        {
            var map = new MemoryStream();
            lock (_sync)
            using (var writer = new BinaryWriter(map))
            {
                _assetPackages.UnionWith(ids);
                writer.Write((byte) 1);
                writer.Write(_assetPackages.Count);
                foreach (var package in _assetPackages)
                {
                    writer.Write(package);
                    writer.Write("1");
                    Answer("GET", AssetsPath + package + "/1/package.bip", 200, new byte[1]);
                }
            }
            Answer("GET", AssetsVersionsPath + "resources.bin", 200, map.ToArray());
        }

        /// <summary>
        /// The configuration document: every server address the game reads from its configuration names this server.
        /// </summary>
        private static string CreateConfig(string baseUrl) => string.Join("\n",
            "config:",
            "  version: 4.66.1",
            "stage_data:",
            $"  base_url: {baseUrl}",
            $"  server_version: {ApiPath.Trim('/')}",
            $"  assets_url: {baseUrl}assets/",
            "  assets_path: \"{resolution}/{packageId}/{version}/{packageName}\"",
            $"  assets_versions_url: {baseUrl}assets/",
            "  assets_versions_path: \"versions/{version}/{resolution}\"",
            $"  fs_assets_url: {baseUrl}assets/",
            "  fs_assets_path: \"featured/{resolution}\"",
            "  raw_assets_path: raw",
            "featured_system:",
            "  marketing: marketing",
            "  assets: assets",
            "  product_assets: products",
            "zuul:",
            $"  base_url: {baseUrl}",
            "one_connect:",
            $"  base_url: {baseUrl}",
            $"  refresh_token_url: {baseUrl}refresh_token",
            "static_data_cdn:",
            $"  url: {baseUrl}static/",
            "crash_reporting:",
            $"  service_url: {baseUrl}crashes",
            "  send_retry_count: 1",
            "  report_to_event_stream: false",
            "event_streaming:",
            $"  service_url: {baseUrl}events",
            "  enabled: true",
            "  sampling_enabled: false",
            "communication:",
            $"  secret_hash: {SecretHash}",
            "  validate: true",
            "http:",
            "  timeout: 30",
            "  compression: false",
            "  network_check_interval_ms: 5000",
            "  minimal_wait_time_between_invalid_requests_ms: [0]",
            "remote_assets:",
            "  assets_timeout: 60",
            "  http_timeout: 30",
            "  set_read_timeout: false",
            "  read_timeout: 30",
            "  chunked_download: false",
            "  default_size_policy: Ignore",
            "  trackable_size_policy: Ignore",
            "  enabled_statistics: false",
            "  extract_default: false",
            "  force_cancel_read_on_token_cancel: false",
            "  skip_package_exist_verification: true",
            "  skip_zip_header_verification: true",
            "spinner:",
            "  fadein_duration_ms: 200",
            "  spinner_appear_duration_ms: 200",
            "  fadein_interpolate_func: Cubic.EaseIn",
            "  spinner_appear_interpolate_func: Quart.EaseIn",
            "session:",
            "  update_interval: 60",
            "game:",
            "  daily_tournament_city_id: 1",
            "tournaments:",
            "  update_interval_seconds: 60",
            "end: true",
            "");

        public IReadOnlyList<ReceivedRequest> Requests
        {
            get { lock (_sync) return _requests.ToArray(); }
        }

        /// <summary>Sets the answer to a method and path (a later call replaces an earlier one).</summary>
        public void Answer(string method, string path, int status, string body) => Answer(method, path, status, Encoding.UTF8.GetBytes(body));

        public void Answer(string method, string path, int status, byte[] body)
        {
            lock (_sync) _answers[(method.ToUpperInvariant(), path)] = (status, body);
        }

        /// <summary>
        /// Sets the answer to an API call (e.g. "initialization/instrumentInit"): the server's envelope around the data.
        /// </summary>
        public void AnswerApi(string rpc, string dataJson, int responseCode = 200)
        {
            lock (_sync) _apiAnswers[ApiPath + rpc] = (dataJson, responseCode);
        }

        /// <summary>
        /// The server's signed envelope; an API call with no answer of its own gets empty data (an empty array, which
        /// the game reads as a default instance of the data it expects). "{seed}" in the data stands for the session's
        /// random seed, the one the game's login sent.
        /// </summary>
        private string Envelope(string dataJson, int responseCode, bool login = false)
        {
            var payload = $"{{\"success\":{(responseCode == 200 ? "true" : "false")},\"response_code\":{responseCode},\"data\":{dataJson.Replace("{seed}", _seed.ToString())}}}";
            return $"{{\"sig\":\"{(login ? Md5(SecretHash + payload) : Sign(payload))}\",\"payload\":{payload}}}";
        }

        /// <summary>
        /// The server's signature of a payload in a session, as the game checks it (a login's answer, before the session,
        /// is signed with the secret hash before the payload): the MD5 of the payload, the session's random number
        /// (from the seed: seed * 16807 mod 2^31 - 1) and the configuration's secret hash, in lowercase hex.
        /// </summary>
        private string Sign(string payload) => Md5(payload + (uint) (_seed * 16807UL % int.MaxValue) + SecretHash);

        private static string Md5(string text) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        private const string SecretHash = "stand-in";

        public void Start()
        {
            _listener.Start();
            Task.Run(ServeAsync);
        }

        /// <summary>Waits until a request that matches has arrived (or the timeout passed) and returns it, or null.</summary>
        public async Task<ReceivedRequest> WaitForRequestAsync(Func<ReceivedRequest, bool> match, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < deadline)
            {
                var request = Requests.FirstOrDefault(match);
                if (request != null)
                    return request;
                await Task.Delay(20);
            }
            return null;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                var request = context.Request;
                string body;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                    body = await reader.ReadToEndAsync();

                var path = request.Url.AbsolutePath;
                (int Status, byte[] Body) answer;
                lock (_sync)
                {
                    _requests.Add(new ReceivedRequest
                    {
                        Method = request.HttpMethod,
                        Path = path,
                        Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase),
                        Body = body
                    });
                    // A login names the session's random seed the answers are signed with.
                    var seed = System.Text.RegularExpressions.Regex.Match(WebUtility.UrlDecode(body), "\"randomSeed\":(\\d+)");
                    if (seed.Success)
                        _seed = uint.Parse(seed.Groups[1].Value);
                    if (!_answers.TryGetValue((request.HttpMethod.ToUpperInvariant(), path), out answer))
                        answer = !path.StartsWith(ApiPath) ? (404, new byte[0])
                            : (200, Encoding.UTF8.GetBytes(_apiAnswers.TryGetValue(path, out var api) ? Envelope(api.Data, api.Code, path.StartsWith(ApiPath + "auth/")) : Envelope("[]", 200)));
                }

                var bytes = answer.Body;
                context.Response.StatusCode = answer.Status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }
    }
}
