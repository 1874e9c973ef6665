using lornerex.App;
using System;

namespace lornerex.App.Server
{
    /// <summary>
    /// Centralni pristup k serveru aplikace.
    ///   • Localization  - preklady ze serveru
    ///   • Updating      - aktualizace
    /// Pristupny jako bbApp.Server
    /// </summary>
    public class bbAppServer
    {
        public const string SERVER = "https://loc-server.example/";

        /// <summary>API klic aplikace (zaslany v hlavicce X-App-Key)</summary>
        public string ApiKey { get; private set; } = "";
        public Localization.bbLocClient_ths Localization { get; } = new Localization.bbLocClient_ths();
        public Update.bbUpdater_ths Updating { get; } = new Update.bbUpdater_ths();

        bool _initialized = false;
        internal bbAppServer() { }

        /// <summary>
        /// Inicializace serverove komunikace (volat jednou v aplikaci).
        /// Pri zapnute lokalizaci pripoji klienta k bbApp.Loc a spusti synchronizaci na pozadi.
        /// </summary>
        public void Initialize(string apiKey, bool localization = true, bool updating = true)
        {
            // AppInfo is touched before the guard so it is loaded even on a repeated call that
            // then throws.
            _ = bbApp.AppInfo; // vynuti nacteni AppInfo
            if (_initialized) throw new InvalidOperationException("bbApp.Server.Initialize: opakovane volani.");
            _initialized = true;
            ApiKey = apiKey ?? "";
            if (localization && ApiKey != "")
            {
                // Only the first eight key characters are logged, fewer when the key is shorter.
                bbApp.Progress.WriteMessage($"Localization: server {SERVER}, key {ApiKey.Substring(0, Math.Min(8, ApiKey.Length))}…", ConsoleColor.White);
                bbApp.Loc.API = Localization;
                // Fire and forget: sync runs in the background and its errors are only logged, so
                // Initialize never waits for the network.
                _ = LocAutoSyncSafe();
            }
            // Without a key no server call can be authorised, so updating stays off too.
            Updating.Enabled = updating && ApiKey != "";
        }
        static async System.Threading.Tasks.Task LocAutoSyncSafe()
        {
            try { await bbApp.Loc.SynchronizeAsync(); }
            catch (Exception ex) { bbApp.Progress.WriteWarning("Localization sync failed: " + ex.Message, ConsoleColor.Yellow); }
        }
    }
}
