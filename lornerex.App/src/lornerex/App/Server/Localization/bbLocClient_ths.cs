using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.Web;
using lornerex.App.Server.Localization.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace lornerex.App.Server.Localization
{
    /// <summary>Centralni klient pro localization server</summary>
    public class bbLocClient_ths
    {
        internal bbLocClient_ths() { }

        /// <summary>
        /// A new client wrapper is built per call, always aimed at the fixed SERVER address.
        /// </summary>
        private static bbHttpSharedClient Client() => new bbHttpSharedClient(Server.bbAppServer.SERVER);
        private static Dictionary<string, string> Headers() => new Dictionary<string, string> { { LocProtocol.AppKeyHeader, bbApp.Server.ApiKey } };
        /// <summary>
        /// Developer calls send the password in its own header next to the app key.
        /// </summary>
        private static Dictionary<string, string> DevHeaders(string devPassword) => new Dictionary<string, string> { { LocProtocol.AppKeyHeader, bbApp.Server.ApiKey }, { LocProtocol.DevPasswordHeader, devPassword } };

        /// <summary>Info o jazycich aplikace (zdrojovy jazyk + cilove jazyky)</summary>
        public async Task<LocInfo_Response> InfoAsync() => await Controller.Info.CallAsync(Client(), new LocInfo_Request(), Headers());
        public async Task<LocPack_Response> PackAsync(string language, string hash) => await Controller.Pack.CallAsync(Client(), new LocPack_Request { Language = language, Hash = hash }, Headers());
        public async Task<LocIndex_Response> IndexAsync(string hash, string devPassword) => await Controller.Index.CallAsync(Client(), new LocIndex_Request { Hash = hash }, DevHeaders(devPassword));
        public async Task<LocKeysUpdate_Response> KeysUpdateAsync(List<LocKeyItem> keys, string devPassword) => await Controller.KeysUpdate.CallAsync(Client(), new LocKeysUpdate_Request { Keys = keys }, DevHeaders(devPassword));
        public async Task<LocKeysComplete_Response> KeysCompleteAsync(List<string> removedGuids, string devPassword) => await Controller.KeysComplete.CallAsync(Client(), new LocKeysComplete_Request { RemovedGuids = removedGuids }, DevHeaders(devPassword));

        /// <summary>
        /// Stahne ze serveru seznam jazyku aplikace (zdrojovy + cilove) a ulozi ho do bbApp.Loc.
        /// Pro kazdy cilovy jazyk stahne pack jen tehdy, kdyz se jeho hash lisi od lokalni cache.
        /// </summary>
        public async Task SynchronizeAsync()
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            // 1) jazyky aplikace: zdrojovy + seznam cilovych
            LocInfo_Response info = await InfoAsync();
            bbApp.Progress.WriteMessage($"Loc sync: source '{info.SourceLanguage}', targets [{string.Join(", ", info.Languages.Select(l => l.Code))}]");
            // Languages are stored before any pack is fetched, so the local list is current even
            // if a pack download then fails.
            await bbApp.Loc.SetServerInfoAsync(new bbLocLanguage { Code = info.SourceLanguage, Name = info.SourceLanguageName }, info.Languages);

            // 2) pro cilove jazyky: pack jen kdyz je jiny nez v lokalni cache
            int updated = 0;
            // Packs are fetched one after another; an exception in one language stops the rest of
            // the loop.
            foreach (bbLocLanguage lng in info.Languages)
            {
                string hash = await bbApp.Loc.GetPackHashAsync(lng.Code);
                // Sending the cached hash lets the server answer Changed=false with no texts.
                LocPack_Response pack = await PackAsync(lng.Code, hash);
                if (pack.Changed)
                {
                    await bbApp.Loc.SetLanguagePackAsync(lng.Code, pack.Texts, pack.Hash);
                    bbApp.Progress.WriteMessage($"Loc sync: '{lng.Code}' updated ({pack.Texts.Count} texts)");
                    updated++;
                }
                else bbApp.Progress.WriteDebug($"Loc sync: '{lng.Code}' up to date");
            }
            bbApp.Progress.WriteMessage($"Loc sync: done in {sw.ElapsedMilliseconds} ms ({updated}/{info.Languages.Count} packs updated)");
        }

        /// <summary>
        /// Developer rezim: naskenuje bbLoc klice ve vsech assemblies, porovna je s indexem serveru,
        /// posle po davkach jen nove/zmenene klice a seznam odstranenych, nakonec provede SynchronizeAsync.
        /// </summary>
        public async Task DeveloperSynchronizeAsync(string devPassword, bbAppProgress_ths p = null)
        {
            if (string.IsNullOrEmpty(devPassword)) throw new System.Exception("Developer password is required for localization key sync.");
            p?.WriteMessage("Scanning assemblies for bbLoc keys...");
            var conflicts = new System.Collections.Generic.List<LocScanConflict>();
            List<LocKeyItem> keys = ScanKeys(conflicts);
            p?.WriteMessage($"Found {keys.Count} localization keys.");
            // dve ruzne definice jednoho locID - server by nevedel, ktery text plati
            if (conflicts.Count > 0)
            {
                foreach (LocScanConflict c in conflicts) p?.WriteError($"DUPLICATE locID '{c.Guid}': [{c.AssemblyA}] \"{c.TextA}\" vs [{c.AssemblyB}] \"{c.TextB}\"");
                throw new System.Exception($"Localization sync aborted: {conflicts.Count} duplicate locID(s) found. See log for details.");
            }

            // An empty hash always asks for the full index, because the delta below needs every
            // server entry.
            Dictionary<string, LocIndexEntry> serverIdx = (await IndexAsync("", devPassword)).Index;

            // jen nove/zmenene klice (porovnani hashu s indexem serveru)
            var delta = new List<LocKeyItem>();
            // Every scanned ID is collected, unchanged ones too, so only IDs absent from the app
            // count as removed.
            var appGuids = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
            foreach (LocKeyItem a in keys)
            {
                appGuids.Add(a.Guid);
                if (!serverIdx.TryGetValue(a.Guid, out LocIndexEntry s)) { delta.Add(a); continue; }
                // Short hashes are compared, so both sides must use HashShort with the same
                // HashLength.
                if (LocProtocol.HashShort(a.Text) != s.TextHash) { delta.Add(a); continue; }
                // Locked = popis spravuje server, zmena popisu se neposila
                if (!s.Locked && LocProtocol.HashShort(a.Description) != s.DescHash) delta.Add(a);
            }
            var removed = serverIdx.Keys.Where(g => !appGuids.Contains(g)).ToList(); // odstranene
            p?.WriteMessage($"Diff: {delta.Count} new/changed, {removed.Count} removed.");

            // dávky po 2000
            int pos = 0;
            // Example: 4500 changed keys are sent as batches of 2000, 2000 and 500.
            while (pos < delta.Count)
            {
                var chunk = delta.Skip(pos).Take(LocProtocol.MaxKeysPerBatch).ToList();
                LocKeysUpdate_Response r = await KeysUpdateAsync(chunk, devPassword);
                p?.WriteMessage($"Batch {pos / LocProtocol.MaxKeysPerBatch + 1}: created={r.Created}, updated={r.Updated}, ignored={r.Ignored}");
                pos += LocProtocol.MaxKeysPerBatch;
            }

            // pri chybe jeden opakovany pokus po 2 s
            LocKeysComplete_Response complete;
            // Complete runs even with nothing changed, because the server returns the current
            // index here; a second failure propagates.
            try { complete = await KeysCompleteAsync(removed, devPassword); }
            catch (System.Exception ex)
            {
                p?.WriteWarning("Sync complete failed (" + ex.Message + ") - retrying once...");
                await System.Threading.Tasks.Task.Delay(2000);
                complete = await KeysCompleteAsync(removed, devPassword);
            }
            p?.WriteMessage($"Sync complete. Server knows {complete.Index.Count} keys.");
            // New keys may already have translations, so the packs are pulled again at once.
            await SynchronizeAsync(); // rovnou protahni nove preklady do lokalni cache
        }

        /// <summary>
        /// Kolize: stejny locID s ruznym textem nebo popisem ve dvou assemblies.
        /// </summary>
        public class LocScanConflict
        {
            public string Guid = "";
            public string TextA = "";
            public string AssemblyA = "";
            public string TextB = "";
            public string AssemblyB = "";
        }

        /// <summary>
        /// Scans static fields and properties of type bbLoc in every loaded non-dynamic assembly. A
        /// bbLoc member that throws while being read stops the scan with an exception.
        /// </summary>
        public static List<LocKeyItem> ScanKeys(List<LocScanConflict> conflicts = null)
        {
            var result = new List<LocKeyItem>();
            var seen = new Dictionary<string, LocKeyItem>(System.StringComparer.Ordinal);
            var seenAssembly = new Dictionary<string, string>(System.StringComparer.Ordinal);      //-> [locID] = assembly, kde byl klic nalezen poprve
            var reportedConflicts = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal); //-> konflikt se hlasi jen jednou za locID

            foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                System.DateTime buildDate = System.DateTime.MinValue;
                // The file write time stands in for the build date; it stays MinValue for
                // assemblies without a file.
                try { if (!string.IsNullOrEmpty(asm.Location)) buildDate = System.IO.File.GetLastWriteTimeUtc(asm.Location); } catch { }
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).Cast<Type>().ToArray(); }
                catch { continue; }
                string asmName = asm.GetName().Name ?? "?";
                foreach (Type t in types)
                {
                    try
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                            if (typeof(bbLoc).IsAssignableFrom(f.FieldType))
                                AddKey(result, seen, seenAssembly, reportedConflicts, conflicts, f.GetValue(null) as bbLoc, buildDate, asmName);
                        foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                            if (typeof(bbLoc).IsAssignableFrom(p.PropertyType) && p.CanRead && p.GetIndexParameters().Length == 0)
                                AddKey(result, seen, seenAssembly, reportedConflicts, conflicts, p.GetValue(null) as bbLoc, buildDate, asmName);
                    }
                    catch (System.Exception ex) when (ex is TypeInitializationException || ex is TargetInvocationException)
                    {
                        throw new System.Exception($"Localization scan failed reading type '{t.FullName}' in [{asmName}].", ex);
                    }
                    catch { }
                }
            }
            return result;
        }
        /// <summary>
        /// Vlozi klic do seznamu. Shodny locID se shodnym textem a popisem => vezme vyssi prioritu a novejsi build.
        /// Shodny locID s jinym textem nebo popisem => kolize.
        /// </summary>
        /// <param name="result">Seznam nalezenych klicu</param>
        /// <param name="seen">[locID] = uz nalezeny klic</param>
        /// <param name="seenAssembly">[locID] = jméno assembly, kde byl klic nalezen poprve</param>
        /// <param name="reportedConflicts">locID, ktera uz byla nahlasena jako kolize</param>
        /// <param name="conflicts">Seznam kolizi (muze byt null)</param>
        /// <param name="loc">Text z assembly k vložení do seznamu</param>
        /// <param name="buildDate">Datum buildu assembly, odkud text pochazí</param>
        /// <param name="asmName">Jméno assembly, odkud text pochazí</param>
        static void AddKey(List<LocKeyItem> result, Dictionary<string, LocKeyItem> seen, Dictionary<string, string> seenAssembly, System.Collections.Generic.HashSet<string> reportedConflicts, List<LocScanConflict> conflicts, bbLoc loc, System.DateTime buildDate, string asmName)
        {
            if (loc == null) return;
            // Only IDs with both text and a priority other than None are sent to the server.
            if (loc.Priority == bbLocalizationPriority.None) return; //-> jen nejaka textova konstanta - nepatri do serveru
            if (string.IsNullOrEmpty(loc.ID) || string.IsNullOrEmpty(loc.OriginalText)) return; //-> bez ID nebo textu se klic neposila
            if (seen.TryGetValue(loc.ID, out LocKeyItem k))
            {
                string desc = loc.Description ?? "";
                // A null description is compared as "", the form stored in LocKeyItem.
                if (k.Text == loc.OriginalText && k.Description == desc)
                {
                    // Identical duplicates merge: the higher priority and the newer build date
                    // win.
                    if (loc.Priority > k.Priority) k.Priority = loc.Priority;
                    if (buildDate > k.BuildDate) k.BuildDate = buildDate;
                }
                //-> stejny locID, ale odlisny text nebo popis
                else if (conflicts != null && reportedConflicts.Add(loc.ID))
                    conflicts.Add(new LocScanConflict { Guid = loc.ID, TextA = k.Text, AssemblyA = seenAssembly.TryGetValue(loc.ID, out string aA) ? aA : "?", TextB = loc.OriginalText, AssemblyB = asmName });
                return;
            }
            var item = new LocKeyItem { Guid = loc.ID, Text = loc.OriginalText, Description = loc.Description ?? "", Priority = loc.Priority, BuildDate = buildDate };
            seen[loc.ID] = item;
            seenAssembly[loc.ID] = asmName;
            result.Add(item);
        }
    }
}
