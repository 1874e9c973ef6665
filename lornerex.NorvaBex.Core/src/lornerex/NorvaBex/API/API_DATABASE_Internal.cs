/*
 * Checks arguments for the store operations and carries them out on mmDB through an mmConnection,
 * with folder paths joined by '\'. Every object loaded or saved here has its path remembered in
 * one weak table. Every Driver loaded here has its connection remembered in a second one. The
 * Driver extension members read both tables to find the folders below the driver, so a driver must
 * come from one of these loads before its parts can be read or written. Loads by a type name known
 * only at run time go through a reflected generic LoadAsync, and save targets are built from the
 * object's Url, Root and identity read by reflection.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Database.Interface;

namespace lornerex.NorvaBex.API
{
    /// <summary>
    /// The store operations API_DATABASE works with: the checks it makes on its arguments, and the
    /// object store (mmDB) seen through a connection - an object is kept in the folder of its type
    /// (folder\TypeName\identity) and remembers the path it was loaded from or saved to.
    /// </summary>
    internal static class API_DATABASE_Internal
    {
        /// <summary>The hidden names of the store's folders.</summary>
        internal static class asHB
        {
            /// <summary>
            /// Returns its own method name as the string.
            /// </summary>
            public static string 첾() => nameof(첾);
        }

        #region Checks

        internal static class Assert
        {
            /// <summary>
            /// The compiler fills name with the argument's source text, so Assert.NotNull(driver)
            /// throws an ArgumentNullException naming "driver".
            /// </summary>
            public static void NotNull(object? value, [CallerArgumentExpression(nameof(value))] string? name = null)
            {
                if (value is null) throw new ArgumentNullException(name);
            }
        }

        internal static class Throw
        {
            /// <summary>
            /// Same check as Assert.NotNull; the argument's text becomes the exception's parameter
            /// name.
            /// </summary>
            public static void IfNull(object? value, [CallerArgumentExpression(nameof(value))] string? name = null)
            {
                if (value is null) throw new ArgumentNullException(name);
            }
        }

        /// <summary>A database name is one non-empty path step.</summary>
        public static void AssertDBName(string value, string name)
        {
            // Null, empty and whitespace-only names are all rejected, with the caller's name as
            // the message.
            if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException(name);
            // Paths are joined with '\' and split on both '/' and '\', so a name holding either
            // separator would turn into extra path steps; "a/b" is rejected.
            if (value.IndexOfAny(new[] { '/', '\\' }) >= 0) throw new ArgumentException(name);
        }

        /// <summary>
        /// A null connection throws ArgumentNullException named by the caller; otherwise the
        /// connection's own Fn00_Assert_Open runs.
        /// </summary>
        public static void AssertMMLock(mmConnection con, string name)
        {
            if (con is null) throw new ArgumentNullException(name);
            con.Fn00_Assert_Open();
        }

        /// <summary>
        /// An identity follows the same one-step rule as a database name.
        /// </summary>
        public static void DriverAssertIdentity(string identity) => AssertDBName(identity, nameof(identity));

        public static void DriverAssertSave(Driver driver)
        {
            Assert.NotNull(driver);
            // The identity is checked only after the null check, since reading Identity on null
            // would throw first.
            DriverAssertIdentity(driver.Identity);
        }

        public static void DriverAssertSaveDocument(DriverDocument document)
        {
            Assert.NotNull(document);
            AssertDBName(document.Identity, nameof(document));
        }

        /// <summary>
        /// Null and empty parts are dropped before joining: Combine("A", "", "B") gives "A\B" and
        /// Combine("A", null) gives "A". Parts that already hold separators are kept whole.
        /// </summary>
        public static string Combine(params string[] parts) => string.Join("\\", parts.Where(p => !string.IsNullOrEmpty(p)));

        #endregion

        #region Paths of loaded and saved objects

        /// <summary>
        /// Keyed by object reference and held weakly, so an entry lives only as long as its object.
        /// A second instance loaded from the same place gets its own entry.
        /// </summary>
        private static readonly ConditionalWeakTable<object, string> paths = new();

        private static T Remember<T>(T obj, string path) where T : class
        {
            // AddOrUpdate lets a later load or save overwrite the entry, so the table holds the
            // latest place the object was seen at.
            if (obj != null) paths.AddOrUpdate(obj, path);
            return obj;
        }

        /// <summary>The path the object was loaded from or saved to; null when the store never saw it.</summary>
        internal static string? PathOf(object obj) => obj != null && paths.TryGetValue(obj, out var p) ? p : null;

        /// <summary>
        /// Reads the first public property marked [DBIdentity], counting inherited marks; gives
        /// null when there is none or its value is not a string.
        /// </summary>
        private static string? Identity(object obj)
            => obj.GetType().GetProperties().FirstOrDefault(p => p.IsDefined(typeof(DBIdentityAttribute), true))?.GetValue(obj) as string;

        /// <summary>
        /// Only a public property of exactly that name whose value is a string counts; anything
        /// else gives null.
        /// </summary>
        private static string? Text(object obj, string property)
            => obj.GetType().GetProperty(property)?.GetValue(obj) as string;

        /// <summary>
        /// Picks the generic LoadAsync overload that takes four parameters with a string second,
        /// the folder-and-name form used below rather than the query form. If no such overload
        /// exists, First throws and the class cannot be initialized.
        /// </summary>
        private static readonly MethodInfo loadMethod = typeof(mmDB).GetMethods()
            .First(m => m.Name == nameof(mmDB.LoadAsync) && m.IsGenericMethodDefinition && m.GetParameters().Length == 4 && m.GetParameters()[1].ParameterType == typeof(string));

        private static async Task<object?> LoadTypedAsync(mmConnection con, Type type, string folder, string name, mmLoadOptions options)
        {
            // The type is known only at run time, so the generic method is closed over it and
            // invoked on the connection's DB with the same arguments the typed overload takes.
            var task = (Task)loadMethod.MakeGenericMethod(type).Invoke(con.DB, new object[] { con, folder, name, options })!;
            await task;
            // A Task<T> cannot be cast to Task<object>, so the result is read through its Result
            // property once the await has completed.
            var obj = task.GetType().GetProperty(nameof(Task<object>.Result))!.GetValue(task);
            // Remembering the connection here is what lets the Driver extension members load the
            // driver's parts later.
            if (obj is Driver driver) Attach(driver, con);
            // A missing object returns null and is not remembered; a found one is remembered at
            // folder\name.
            return obj == null ? null : Remember(obj, Combine(folder, name));
        }

        private static async Task<T?> LoadTypedAsync<T>(mmConnection con, string folder, string name, bool complete = true) where T : class
        {
            // When complete is false, only the metadata is loaded.
            var obj = await con.DB.LoadAsync<T>(con, folder, name, complete ? mmLoadOptions.Complete : mmLoadOptions.MetadataOnly);
            if (obj is Driver driver) Attach(driver, con);
            return obj == null ? null : Remember(obj, Combine(folder, name));
        }

        private static async Task<List<T>> LoadListAsync<T>(mmConnection con, string folder) where T : class
        {
            // A query's path has '\' steps only; a folder made by Path.Combine has '/' here.
            folder = Combine(folder.Split('/', '\\'));
            // The query loads every object in the folder completely.
            var result = await con.DB.LoadAsync<T>(con, new mmQuery().From(folder), mmLoadOptions.Complete);
            foreach (var o in result)
            {
                // Each object's path is its folder plus its [DBIdentity] value. An object without
                // one is remembered at the folder itself, because Combine drops the empty step.
                Remember(o, Combine(folder, Identity(o) ?? ""));
                if (o is Driver driver) Attach(driver, con);
            }
            return result;
        }

        private static async Task SaveIntoAsync(mmConnection con, string folder, object obj, mmSaveOptions? options)
        {
            // Without options the save is an upsert. Automatic path creation is added in every
            // case, so missing folders are made.
            await con.DB.SaveAsync(con, folder, obj, (options ?? mmSaveOptions.Upsert).WithAutoCreatePath());
            // The path is remembered only after the save returns, so a failed save leaves the old
            // entry, or none.
            Remember(obj, Combine(folder, Identity(obj) ?? ""));
        }

        #endregion

        #region Connection: objects

        /// <summary>Loads the object identity of the type registered as typeName from folder\typeName; null when there is none.</summary>
        public static async Task<object?> LoadAsync(this mmConnection con, string folder, string typeName, string identity, bool complete)
        {
            // An unregistered type name throws InvalidOperationException carrying that name.
            var type = Registration.TypeRegistry.Get(typeName) ?? throw new InvalidOperationException(typeName);
            // Looks the object up under identity in folder\typeName: folder "F", typeName "Driver"
            // and identity "7" load F\Driver\7.
            return await LoadTypedAsync(con, type, Combine(folder, typeName), identity, complete ? mmLoadOptions.Complete : mmLoadOptions.MetadataOnly);
        }

        /// <summary>Loads the object at path (its last step is its name) as the type registered as typeName.</summary>
        public static async Task<object?> LoadAsync(this mmConnection con, string path, string typeName, bool complete)
        {
            var type = Registration.TypeRegistry.Get(typeName) ?? throw new InvalidOperationException(typeName);
            // Both separators split the path and empty steps are dropped, so "A/B\\C" gives A, B
            // and C: folder A\B and name C.
            var steps = path.Split('\\', '/').Where(s => s.Length > 0).ToArray();
            // An empty path, or one made only of separators, loads nothing and returns null.
            if (steps.Length == 0) return null;
            return await LoadTypedAsync(con, type, string.Join("\\", steps.Take(steps.Length - 1)), steps[^1], complete ? mmLoadOptions.Complete : mmLoadOptions.MetadataOnly);
        }

        /// <summary>
        /// Saves the object into folder\TypeName; without a folder, into its own Url, or into the
        /// type's folder of the company its Root names.
        /// </summary>
        public static async Task IoSaveAsync(this mmConnection con, object obj, mmSaveOptions? options = null, string? folder = null)
        {
            con.Fn00_Assert_Open();
            Assert.NotNull(obj);
            // Chooses the target in this order: a given folder plus the registered type name; else
            // a non-empty Url, used as the folder itself; else Root, the step from d.hb.뎾뎉() and
            // the type name, with a missing Root dropped by Combine.
            var target = folder != null
                ? Combine(folder, Registration.TypeRegistry.NameOf(obj.GetType()))
                : !string.IsNullOrEmpty(Text(obj, "Url")) ? Text(obj, "Url")! : Combine(Text(obj, "Root") ?? "", d.hb.뎾뎉(), Registration.TypeRegistry.NameOf(obj.GetType()));
            await SaveIntoAsync(con, target, obj, options);
        }

        /// <summary>Saves the object into the type's folder of the company its Root names.</summary>
        public static async Task<string> SaveAsync(this mmConnection con, object obj, mmSaveOptions? options = null)
        {
            con.Fn00_Assert_Open();
            Assert.NotNull(obj);
            // Uses the same folder as the last choice in IoSaveAsync, without the folder and Url
            // options.
            var folder = Combine(Text(obj, "Root") ?? "", d.hb.뎾뎉(), Registration.TypeRegistry.NameOf(obj.GetType()));
            await SaveIntoAsync(con, folder, obj, options);
            // The returned path is the folder plus the object's identity, matching what
            // SaveIntoAsync remembers.
            return Combine(folder, Identity(obj) ?? "");
        }

        /// <summary>Deletes the object (a path deletes what is there) with all below it; an object the store never saw is ignored.</summary>
        public static async Task IoDeleteAsync(this mmConnection con, object? obj)
        {
            // A string argument is taken as the path itself; any other object is deleted at its
            // remembered path.
            var path = obj as string ?? (obj == null ? null : PathOf(obj));
            // Null, an empty string, or an object never loaded or saved here deletes nothing.
            if (string.IsNullOrEmpty(path)) return;
            await con.DB.DeleteAsync(con, path);
        }

        /// <summary>The objects of type T kept in folder (as the list's owner saves them there).</summary>
        public static async Task<List<T>> IoLoadListAsync<T>(this mmConnection con, string folder) where T : class
            => await LoadListAsync<T>(con, folder);

        /// <summary>The folder the object at url is kept in.</summary>
        public static Task<string> ContextGetFolder(this mmConnection con, string root, string url)
        {
            // A null url counts as empty, and both '/' and '\' split it.
            var steps = (url ?? "").Split('\\', '/').Where(s => s.Length > 0).ToArray();
            // Keeps all steps but the last: "A/B/C" gives "A\B", while one step or none gives "".
            return Task.FromResult(string.Join("\\", steps.Take(Math.Max(0, steps.Length - 1))));
        }

        /// <summary>The stored context of the driver kept at url: its parts and the places they sit.</summary>
        public static DriverContext IoReader<T>(this mmConnection con, string url) where T : DriverContext
            => ReadContextAsync(con, url).GetAwaiter().GetResult();

        private static async Task<DriverContext> ReadContextAsync(mmConnection con, string url)
        {
            var steps = (url ?? "").Split('\\', '/').Where(s => s.Length > 0).ToArray();
            // Url and Root are set first, so a url with no steps, or one with no driver behind it,
            // still returns a context holding them.
            var ctx = new DriverContext { Url = url ?? "", Root = con.DatabaseID };
            if (steps.Length == 0) return ctx;
            // The driver is loaded metadata only. Loading it also remembers its path and
            // connection, which every driver call below relies on.
            var driver = await LoadTypedAsync<Driver>(con, string.Join("\\", steps.Take(steps.Length - 1)), steps[^1], false);
            if (driver == null) return ctx;
            // The same list serves as both DataSourceInfoList and DataSources.
            ctx.DataSourceInfoList = await driver.DataSourceLoadListAsync();
            ctx.DataSources = ctx.DataSourceInfoList;
            // A driver without stored data gets a new DriverData rooted at the connection's
            // DatabaseID.
            ctx.DriverData = await driver.DataLoadAsync() ?? new DriverData { Root = con.DatabaseID };
            // Every card is loaded completely, and the downloads of all cards are gathered into
            // one list in card order.
            foreach (var card in await driver.CardLoadListAsync())
                ctx.CardDownloadList.AddRange(card.Downloads);
            ctx.DocumentList = await driver.LoadDocumentsAsync();
            // The media paths are built from the driver's remembered path, the same folders that
            // DataLoadAsync and LoadDocumentsAsync read.
            ctx.MediaData = Combine(PathOf(driver)!, nameof(DriverData));
            ctx.MediaCollection = Combine(PathOf(driver)!, nameof(Driver.Documents));
            ctx.DriverMessageContext = new MessageContext();
            return ctx;
        }

        /// <summary>
        /// Company users are read from DatabaseID, then the step from d.hb.뎾뎉(), then CompanyUser.
        /// </summary>
        public static async Task<List<CompanyUser>> CompanyUsersLoad(this mmConnection con)
            => await LoadListAsync<CompanyUser>(con, Combine(con.DatabaseID, d.hb.뎾뎉(), nameof(CompanyUser)));

        /// <summary>The holidays kept at their Url (as HolidaysSave saves them).</summary>
        public static async Task<Holidays> HolidaysLoad(this mmConnection con)
            => await LoadTypedAsync<Holidays>(con, d.hb.첿첽(), new Holidays().Identity) ?? throw new InvalidOperationException(nameof(Holidays));

        /// <summary>
        /// Drivers are listed completely from the folder that DriversFolder builds.
        /// </summary>
        public static async Task<List<Driver>> DriversLoad(this mmConnection con)
            => await LoadListAsync<Driver>(con, DriversFolder(con));

        /// <summary>
        /// Drivers sit under DatabaseID, the step from d.hb.뎾뎉() and "Driver"; DriverAsync loads
        /// from the same folder.
        /// </summary>
        private static string DriversFolder(mmConnection con) => Combine(con.DatabaseID, d.hb.뎾뎉(), nameof(Driver));

        /// <summary>
        /// Loads the driver metadata only, which is enough to record its path and connection. A
        /// missing driver throws InvalidOperationException with the identity.
        /// </summary>
        private static async Task<Driver> DriverAsync(mmConnection con, string driverIdentity)
            => await LoadTypedAsync<Driver>(con, DriversFolder(con), driverIdentity, false) ?? throw new InvalidOperationException(driverIdentity);

        public static async Task DriverDocumentSaveAsync(this mmConnection con, string driverIdentity, DriverDocument document)
        {
            var driver = await DriverAsync(con, driverIdentity);
            // Documents are upserted into the driver's Documents folder, where LoadDocumentsAsync
            // lists them.
            await SaveIntoAsync(con, Combine(PathOf(driver)!, nameof(Driver.Documents)), document, null);
        }

        public static async Task DriverDocumentDeleteAsync(this mmConnection con, string driverIdentity, string documentIdentity)
        {
            var driver = await DriverAsync(con, driverIdentity);
            // Deletes by folder and identity rather than by remembered path, so the document need
            // not have been loaded.
            await con.DB.DeleteAsync(con, Combine(PathOf(driver)!, nameof(Driver.Documents)), documentIdentity);
        }

        /// <summary>
        /// The driver is looked up first, then its cards are loaded completely.
        /// </summary>
        public static async Task<List<DriverCard>> DriverCardLoadListAsync(this mmConnection con, string driverIdentity)
            => await (await DriverAsync(con, driverIdentity)).CardLoadListAsync();

        public static async Task<MessageContext?> MessageLoadContextMetadata(this mmConnection con, string driverIdentity, string messageIdentity)
        {
            var driver = await DriverAsync(con, driverIdentity);
            // Message contexts sit in the driver's MessageContext folder and are loaded metadata
            // only; the result is null when absent.
            return await LoadTypedAsync<MessageContext>(con, Combine(PathOf(driver)!, nameof(MessageContext)), messageIdentity, false);
        }

        public static async Task MessageSaveContextMetadata(this mmConnection con, string driverIdentity, MessageContext ctx)
        {
            var driver = await DriverAsync(con, driverIdentity);
            // Upserted into the same folder that MessageLoadContextMetadata reads.
            await SaveIntoAsync(con, Combine(PathOf(driver)!, nameof(MessageContext)), ctx, null);
        }

        #endregion

        #region Driver: its parts are kept below it

        /// <summary>
        /// Throws InvalidOperationException with the driver's identity when the driver was not
        /// loaded through this class.
        /// </summary>
        private static mmConnection ConnectionOf(Driver driver)
            => drivers.TryGetValue(driver, out var con) ? con : throw new InvalidOperationException(driver.Identity);

        /// <summary>
        /// Weak like paths: a driver's connection is kept only while the driver object lives.
        /// </summary>
        private static readonly ConditionalWeakTable<Driver, mmConnection> drivers = new();

        internal static Driver Attach(Driver driver, mmConnection con)
        {
            // A reload with another connection replaces the earlier one.
            drivers.AddOrUpdate(driver, con);
            return driver;
        }

        /// <summary>
        /// Every driver part lives below the driver's remembered path; a driver without one throws
        /// InvalidOperationException.
        /// </summary>
        private static string Below(Driver driver, string part) => Combine(PathOf(driver) ?? throw new InvalidOperationException(driver.Identity), part);

        /// <summary>
        /// These members take the driver's connection and path from the two tables, so they work
        /// only on a driver attached by a load here.
        /// </summary>
        extension(Driver driver)
        {
            /// <summary>The driver's own object (its metadata).</summary>
            public Driver Metadata => driver;

            /// <summary>The folder of the driver's locks.</summary>
            public string LocksFolder => Below(driver, "Locks");

            /// <summary>A driver not stored (null) has no documents: null, as the callers of DriverLoadWithDocuments expect.</summary>
            public async Task<List<DriverDocument>> LoadDocumentsAsync()
                => driver == null ? null : driver.Documents = await LoadListAsync<DriverDocument>(ConnectionOf(driver), Below(driver, nameof(Driver.Documents)));

            /// <summary>A driver not stored (null) has no card: null.</summary>
            public async Task<DriverCard?> CardLoadAsync(string cardIdentity)
                => driver == null ? null : await LoadTypedAsync<DriverCard>(ConnectionOf(driver), Below(driver, nameof(Driver.DriverCards)), cardIdentity);

            // Cards are loaded completely, downloads included, from the driver's DriverCards
            // folder.
            public async Task<List<DriverCard>> CardLoadListAsync()
                => await LoadListAsync<DriverCard>(ConnectionOf(driver), Below(driver, nameof(Driver.DriverCards)));

            public async Task<List<DriverCard>> CardLoadListInfoAsync()
            {
                var con = ConnectionOf(driver);
                var folder = Below(driver, nameof(Driver.DriverCards));
                // The cards with their downloads and the downloads' DDD data (DriverLoadCardDownloadsInfo).
                return await con.DB.LoadAsync<DriverCard>(con, new mmQuery().From(folder), mmLoadOptions.MetadataOnly.WithFolders(nameof(DriverCard.Downloads)).WithBlobs(nameof(DriverCard_Download.Data)));
            }

            public async Task<DriverCard_Download?> CardLoadDownload(string cardIdentity, string fileHash)
            {
                // The card is loaded completely to get its remembered path; its Downloads folder
                // holds the download named by the file hash. No card gives null.
                var card = await driver.CardLoadAsync(cardIdentity);
                return card == null ? null : await LoadTypedAsync<DriverCard_Download>(ConnectionOf(driver), Combine(PathOf(card)!, nameof(DriverCard.Downloads)), fileHash);
            }

            // Loads metadata only; DataSourceLoadDataAsync reads the same object completely.
            public async Task<DriverDataSource?> DataSourceLoadInfoAsync(string dataSourceIdentity)
                => await LoadTypedAsync<DriverDataSource>(ConnectionOf(driver), Below(driver, Combine(nameof(DriverData), nameof(DriverData.Sources))), dataSourceIdentity, false);

            public async Task<List<DriverDataSource>> DataSourceLoadListAsync()
                => await LoadListAsync<DriverDataSource>(ConnectionOf(driver), Below(driver, Combine(nameof(DriverData), nameof(DriverData.Sources))));

            public async Task<DriverDataSource?> DataSourceLoadDataAsync(string dataSourceIdentity)
                => await LoadTypedAsync<DriverDataSource>(ConnectionOf(driver), Below(driver, Combine(nameof(DriverData), nameof(DriverData.Sources))), dataSourceIdentity);

            // DriverData is an object named "DriverData" inside the driver's own folder, the path
            // ReadContextAsync gives as MediaData.
            public async Task<DriverData?> DataLoadAsync()
                => driver == null ? null : await LoadTypedAsync<DriverData>(ConnectionOf(driver), PathOf(driver)!, nameof(DriverData));

            // The evaluation's name is the Identity a new DriverEvaluation carries. It is loaded
            // metadata only, and a missing one gives a new empty evaluation rather than null.
            public async Task<DriverEvaluation> EvaluationLoadAsync()
                => await LoadTypedAsync<DriverEvaluation>(ConnectionOf(driver), PathOf(driver)!, new DriverEvaluation().Identity, false) ?? new DriverEvaluation();

            public async Task<DriverEvaluation> EvaluationCompleteLoadAsync()
                => await LoadTypedAsync<DriverEvaluation>(ConnectionOf(driver), PathOf(driver)!, new DriverEvaluation().Identity) ?? new DriverEvaluation();

            // A metadata-only save, which leaves the stored parts below the evaluation as they
            // are.
            public async Task EvaluationSaveAsync(DriverEvaluation evaluation)
                => await SaveIntoAsync(ConnectionOf(driver), PathOf(driver)!, evaluation, mmSaveOptions.MetadataOnly);

            // A default upsert, saving the evaluation together with its parts.
            public async Task EvaluationCompleteSaveAsync(DriverEvaluation evaluation)
                => await SaveIntoAsync(ConnectionOf(driver), PathOf(driver)!, evaluation, null);

            /// <summary>The overview kept in the driver's evaluation (its [DBObject] Overview).</summary>
            public async Task<DriverEvaluationOverview> EvaluationOverviewLoadAsync()
                => await LoadTypedAsync<DriverEvaluationOverview>(ConnectionOf(driver), Below(driver, new DriverEvaluation().Identity), nameof(DriverEvaluation.Overview)) ?? new DriverEvaluationOverview();

            /// <summary>Stores the overview in the driver's evaluation: its metadata with the overview, its regulation evaluations and data untouched.</summary>
            public async Task EvaluationOverviewSaveAsync(DriverEvaluationOverview overview)
            {
                // Loaded metadata only, so its folders and blobs are empty in memory. The save
                // below ignores blobs and folders so those empty parts don't replace the stored
                // ones.
                var evaluation = await driver.EvaluationLoadAsync();
                evaluation.Overview = overview;
                await SaveIntoAsync(ConnectionOf(driver), PathOf(driver)!, evaluation, new mmSaveOptions { DefaultBlobBehavior = mmSaveBehavior.Ignore, DefaultFolderBehavior = mmSaveBehavior.Ignore });
            }

            // Loads metadata only; the result is null when the driver has no stored evaluation
            // context.
            public async Task<DriverEvaluationContext?> EvaluationContextLoadAsync()
                => await LoadTypedAsync<DriverEvaluationContext>(ConnectionOf(driver), PathOf(driver)!, nameof(DriverEvaluationContext), false);

            public async Task<List<DriverRegulationEvaluation>> RegulationEvaluationsLoadAsync(IEnumerable<string>? identities)
            {
                // Every regulation evaluation in the evaluation's RegulationEvaluations folder is
                // loaded completely before filtering.
                var all = await LoadListAsync<DriverRegulationEvaluation>(ConnectionOf(driver), Below(driver, Combine(new DriverEvaluation().Identity, nameof(DriverEvaluation.RegulationEvaluations))));
                var wanted = identities?.ToHashSet();
                // Null or empty identities return everything; otherwise only the entries whose
                // Identity is listed are kept. Duplicates have no effect, so ["a","a"] keeps just
                // a.
                return wanted == null || wanted.Count == 0 ? all : all.Where(r => wanted.Contains(r.Identity)).ToList();
            }
        }

        #endregion
    }
}
