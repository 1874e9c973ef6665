using lornerex.App.Storage;
using lornerex.App.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace lornerex.App.Location.OpenStreetMaps
{
    /// <summary>
    /// One map tile (x, y at zoom z). Loading starts at construction: from the local tile cache,
    /// else from the tile server; the bytes are turned into ImageObject by the given decoder and
    /// OnLoaded is called. A failed download leaves State Error and a null image.
    /// </summary>
    public class bbOSMTile
    {
        public int X { get; }
        public int Y { get; }
        public int Z { get; }

        private volatile bbOSMTileState state = bbOSMTileState.loading;
        public bbOSMTileState State => state;

        public object ImageObject { get; private set; }

        /// <summary>Called (on a pool thread) once the tile has loaded or failed.</summary>
        public Action OnLoaded { get; set; }

        public bbOSMTile(int x, int y, int z, Func<byte[], object> decode)
        {
            X = x;
            Y = y;
            Z = z;
            _ = LoadAsync(decode);
        }

        private async Task LoadAsync(Func<byte[], object> decode)
        {
            try
            {
                byte[] data = await bbOSMTileServer.GetTileAsync(Z, X, Y);
                ImageObject = decode?.Invoke(data);
                state = data == null ? bbOSMTileState.error : bbOSMTileState.loaded;
            }
            catch
            {
                state = bbOSMTileState.error;
            }
            try { OnLoaded?.Invoke(); } catch { }
        }
    }

    /// <summary>
    /// OpenStreetMap tile source: PNG tiles from the tile server, kept in the app storage under
    /// "osm/tiles" so a tile is downloaded once. At most a few downloads run at a time.
    /// </summary>
    public static class bbOSMTileServer
    {
        /// <summary>URL pattern of the tile server: {z}, {x}, {y}; a setting, on this machine by default.</summary>
        public static string UrlPattern { get; set; } = "http://127.0.0.1/osm/{z}/{x}/{y}.png";

        private static readonly SemaphoreSlim downloads = new SemaphoreSlim(4);
        private static readonly bbPath CacheFolder = new bbPath("osm", "tiles");

        private static bbPath TilePath(int z, int x, int y)
            => new bbPath("osm", "tiles", z.ToString(CultureInfo.InvariantCulture), x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture) + ".png");

        /// <summary>Bytes of the tile, or null when it can be had neither from cache nor server.</summary>
        public static async Task<byte[]> GetTileAsync(int z, int x, int y)
        {
            var storage = bbApp.Storage;
            var path = TilePath(z, x, y);
            if (storage.IsSupported && await storage.ExistsAsync(path))
                return await storage.ReadAsync(path);

            await downloads.WaitAsync();
            try
            {
                string url = UrlPattern.Replace("{z}", z.ToString(CultureInfo.InvariantCulture))
                                       .Replace("{x}", x.ToString(CultureInfo.InvariantCulture))
                                       .Replace("{y}", y.ToString(CultureInfo.InvariantCulture));
                byte[] data;
                try { data = await bbHttpSharedClient.DownloadBytesAsync(url); }
                catch { return null; }
                if (data == null || data.Length == 0) return null;
                if (storage.IsSupported)
                {
                    try { await storage.WriteAsync(path, data); } catch { }
                }
                return data;
            }
            finally
            {
                downloads.Release();
            }
        }

        /// <summary>Deletes every cached tile.</summary>
        public static Task ClearCacheAsync() => Task.Run(() => DeleteTree(CacheFolder));

        internal static void DeleteTree(bbPath folder)
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported || !storage.Exists(folder)) return;
            foreach (var d in storage.ListDirectories(folder)) DeleteTree(d.Path);
            foreach (var f in storage.ListFiles(folder)) storage.Delete(f.Path);
            storage.Delete(folder);
        }
    }

    /// <summary>
    /// Road routes between two positions from an OSRM server (driving profile), cached in the app
    /// storage under "osm/routes".
    /// </summary>
    public class bbOSRMClient
    {
        public static string Server { get; set; } = "http://127.0.0.1/osrm/";

        private static readonly bbPath CacheFolder = new bbPath("osm", "routes");

        private static bbPath RoutePath(bbCoordinates from, bbCoordinates to)
            => new bbPath("osm", "routes", Key(from, to) + ".json");

        private static string Key(bbCoordinates from, bbCoordinates to)
            => string.Create(CultureInfo.InvariantCulture, $"{from.Longitude:0.#####}_{from.Latitude:0.#####}_{to.Longitude:0.#####}_{to.Latitude:0.#####}");

        /// <summary>The route from the cache, or null when it was never fetched.</summary>
        public static async Task<List<bbCoordinates>> TryGetCachedRouteAsync(bbCoordinates from, bbCoordinates to)
        {
            try
            {
                var storage = bbApp.Storage;
                var path = RoutePath(from, to);
                if (!storage.IsSupported || !await storage.ExistsAsync(path)) return null;
                return Parse(System.Text.Encoding.UTF8.GetString(await storage.ReadAsync(path)));
            }
            catch { return null; }
        }

        /// <summary>The route from the cache, else from the server (then cached); throws when neither has it.</summary>
        public async Task<List<bbCoordinates>> GetRouteCachedAsync(bbCoordinates from, bbCoordinates to)
        {
            var cached = await TryGetCachedRouteAsync(from, to);
            if (cached != null) return cached;

            string url = string.Create(CultureInfo.InvariantCulture,
                $"{Server.TrimEnd('/')}/route/v1/driving/{from.Longitude},{from.Latitude};{to.Longitude},{to.Latitude}?overview=full&geometries=geojson");
            byte[] data = await bbHttpSharedClient.DownloadBytesAsync(url);
            string json = System.Text.Encoding.UTF8.GetString(data);
            var route = Parse(json) ?? throw new Exception("OSRM: no route");
            var storage = bbApp.Storage;
            if (storage.IsSupported)
            {
                try { await storage.WriteAsync(RoutePath(from, to), data); } catch { }
            }
            return route;
        }

        public static Task ClearRouteCacheAsync() => Task.Run(() => bbOSMTileServer.DeleteTree(CacheFolder));

        /// <summary>Coordinates of the first route of an OSRM answer (GeoJSON geometry).</summary>
        private static List<bbCoordinates> Parse(string json)
        {
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            if (!doc.RootElement.TryGetProperty("routes", out var routes) || routes.GetArrayLength() == 0) return null;
            var coords = routes[0].GetProperty("geometry").GetProperty("coordinates");
            var list = new List<bbCoordinates>();
            foreach (var c in coords.EnumerateArray())
                list.Add(new bbCoordinates(c[0].GetDouble(), c[1].GetDouble()));
            return list;
        }
    }
}
