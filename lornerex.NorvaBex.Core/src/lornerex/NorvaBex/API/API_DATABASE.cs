using lornerex.App;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core;
using lornerex.NorvaBex.Database.Interface;
using static lornerex.NorvaBex.API.API_DATABASE_Internal;

namespace lornerex.NorvaBex.API
{
    /// <summary>
    /// High-level persistence API for NORVABEX.
    /// </summary>
    public partial class API_DATABASE
    {
        private mmDB database;
        private string companyId;
        private string companyPath;
        private string companyFolder;

        public string CompanyID 
        { 
            get => companyId; 
            private set => companyId = value;
        }

        private API_DATABASE() { }

        private static void AssertAndTrim(ref string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new Exception(d.hb.뎚뎯());

            value = value.Trim();
            if (string.IsNullOrEmpty (value))
                throw new Exception(d.hb.뎚뎊());
        }

        /// <summary>
        /// This factory must check the company login.
        /// </summary>
        public async static Task<API_DATABASE> FROM_COMPANY_LOGIN(
            mmDB db, 
            string companyID, string companyUser, string companyUserPassword, 
            bool enableCreateCompany = false)
        {
            AssertDBName(companyID, nameof(companyID));
            Assert.NotNull(db);

            // Instance

            var me = new API_DATABASE();
            me.CompanyID = companyID.Trim();

            me.database = db;
            me.companyPath = Path.Combine(db.Url, d.hb.뎾뎉(), me.CompanyID);
            me.companyFolder = Path.Combine(me.CompanyID, d.hb.뎾뎉());

            // Check login

            var c = d.hb.
                뎖뎢();

            using (var con = await me.database.OpenConnectionAsync(c, c))
            {
                // open company

                if (await me.CompanyLoad(con, me.CompanyID) == null && enableCreateCompany)
                    await me.CompanySave(con, new Company() { Identity = me.CompanyID });

                await me.UserLoginAsync(con, companyUser, companyUserPassword, enableCreateCompany);
            }

            return me;
        }

        public async Task<mmConnection> OpenConnectionAsync()
        {
            var r = await database.OpenConnectionAsync(CompanyID, "lornerex");

            Throw.IfNull(r);
            return r;
        }


        #region Work

        /// <summary>
        /// Delete a context and its dependent objects.
        /// 
        /// N.B.
        /// Always use this operation, since mm will not delete child objects automatically.
        /// </summary>
        public async Task ContextDelete(mmConnection con, object obj)
        {
            var a = obj;
            if (a is Driver b)
            {
                // clear all objects defining the driver

                var ctx = con.IoReader<DriverContext>(b.Url);

                var o1 = new DriverDataSource()
                {
                    Url = ctx.Url
                };
                foreach (var item in ctx.DataSourceInfoList)
                {
                    item.Parent = null;
                    if (item.MediaDataRef != null)
                    {
                        item.MediaDataRef.Parent = null;
                        await con.IoDeleteAsync(item.MediaDataRef);
                    }
                }
                
                o1.SetRoot(ctx.Root);
                await con.IoDeleteAsync(o1);
                 
                var o2 = new DriverData();
                o2.Set(ctx.DriverData);    // for relative paths
                await con.IoDeleteAsync(o2);

                foreach (var item in ctx.CardDownloadList)
                {
                    item.Parent = null;

                    if (item.MediaDataRef != null)
                    {
                        item.MediaDataRef.Parent = null;
                        await con.IoDeleteAsync(item.MediaDataRef);
                    }
                }

                await con.IoDeleteAsync(ctx.MediaData);
                await con.IoDeleteAsync(ctx);

                foreach (var item in ctx.DocumentList)
                {
                    string path = null;

                    if (item is DriverDocument a1)
                    {
                        path = Path.Combine(API_DATABASE_Internal.asHB.첾(), a1.MediaDataRef.FullPath);
                        a1.MediaDataRef.Parent = null;
                        item.MediaDataRef = null;
                    }
                    else if (item is DriverNeuDocument a2)
                    {
                        path = Path.Combine(API_DATABASE_Internal.asHB.첾(), a2.MediaDataRef.FullPath);
                        a2.MediaDataRef.Parent = null;
                        item.MediaDataRef = null;
                    }

                    item.Parent = null;
                    if (path != null)
                        File.Delete(path);
                }

                await con.IoDeleteAsync(ctx.MediaCollection);
                await con.IoDeleteAsync(ctx);

                var o3 = ctx.DriverMessageContext;
                {
                    if (o3.MediaDataRef != null)
                    {
                        var path = Path.Combine(API_DATABASE_Internal.asHB.첾(), o3.MediaDataRef.FullPath);
                        o3.MediaDataRef.Parent = null;
                        o3.MediaDataRef = null;

                        o3.Parent = null;
                        if (path != null)
                            File.Delete(path);
                    }
                }
                await con.IoDeleteAsync(o3);

                string folder = await con.ContextGetFolder(con.DB.Url, b.Url);
                o1.SetRoot(folder);
                o2.SetRoot(folder);

                await con.IoDeleteAsync(o1);
                await con.IoDeleteAsync(o2);

                await con.IoDeleteAsync(b.Metadata);
                await con.IoDeleteAsync(b.LocksFolder);
            }
        }

        #endregion

        #region Private internals.

        /// <summary>
        /// Private internal save of the given object.
        /// 
        /// N.B.: the root is computed automatically,
        /// </summary>
        internal async Task SaveInternalAsync(mmConnection con, object obj, mmSaveOptions options = null)
        {
            await con.IoSaveAsync(obj, options, companyFolder);
        }
        #endregion

        /// <summary>
        /// Load the company by its identity.
        /// </summary>
        public async Task<Company> CompanyLoad(mmConnection con, string companyIentity)
        {
            AssertDBName(companyIentity, nameof(companyIentity));

            var ob = await con.LoadAsync(CompanyID, d.hb.뎾뎉(), companyIentity, true);
            return (Company)ob;
        }

        /// <summary>
        /// Save the company with exclusive lock - company is only read/modified by one user by time.
        /// </summary>
        public async Task CompanySave(mmConnection con, Company company)
        {
            // mm save synchronization

            con.Fn00_Assert_Open();

            if (company is not Company o)
                throw new Exception(d.hb.嬛宗孫嚼尟<Company>());

            o.Root = CompanyID;
            o.Url = companyFolder;

            await con.IoSaveAsync(o);
        }

        /// <summary>
        /// Save the company's metadata.
        /// </summary>
        public async Task CompanySaveMetadata(mmConnection con, Company company)
        {
            // mm save synchronization

            con.Fn00_Assert_Open();

            await con.IoSaveAsync(company.Metadata, null, CompanyID);
        }


        public async Task<List<CompanyUser>> UsersLoad(mmConnection con)
        {
            return await con.CompanyUsersLoad();
        }

        /// <summary>
        /// Log the user in by credentials; creates the user if it can't be loaded and creation is enabled.
        /// </summary>
        public async Task UserLoginAsync(
            mmConnection con,
            string userIdentity, string userPassword,
            bool enableCreateUser = false)
        {
            // mm save synchronization

            con.Fn00_Assert_Open();

            // create a non existing oder enabled user.

            CompanyUser o = null;

            try
            {
                o = await UserLoad(con, userIdentity);
            }
            catch (Exception)
            {
                if (enableCreateUser == false)
                    throw;
            }

            if (o != null)
            {
                if (o.HashedPassword != userPassword)
                    throw new Exception("Invalid password.");
            }
            else
            {
                if (enableCreateUser == false)
                    throw new Exception("Invalid password.");

                var p = new CompanyUser()
                {
                    DatabaseID = CompanyID,
                };
                p.Set(userIdentity, userPassword);
                await UserSave(con, p);

                o = await UserLoad(con, userIdentity);
            }
        }


        /// <summary>
        /// Load the user by its identity.
        /// </summary>
        public async Task<CompanyUser> UserLoad(mmConnection con, string userIdentity)
        {
            Assert.NotNull(userIdentity);

            userIdentity = userIdentity.Trim();
            var o = await con.LoadAsync(companyFolder, nameof(CompanyUser), userIdentity, true);
            return (CompanyUser)o;
        }

        /// <summary>
        /// Save the user with exclusive lock - user is only read/modified by one user by time.
        /// </summary>
        public async Task UserSave(mmConnection con, CompanyUser user)
        {
            // mm save synchronization

            con.Fn00_Assert_Open();

            if (user is not CompanyUser o)
                throw new Exception(d.hb.嬛宗孫嚼尟<CompanyUser>());

            o.Root = CompanyID;
            o.Url = companyPath;
            o.DatabaseID = CompanyID;
            await con.IoSaveAsync(user, null, companyFolder);
        }


        private string GetSettingFolder(SettingScope scope, string userIdentity)
        {
            if (scope != SettingScope.User)
                return companyFolder + d.hb.뎚뎸();

            return companyFolder + d.hb.뎚뎕() + userIdentity + d.hb.뎚뎸();
        }

        /// <summary>
        /// Load the settings, either application or user scoped.
        /// </summary>
        public async Task<SettingRecord> SettingLoad(
            mmConnection con, SettingScope scope, string userIdentity, string guid)
        {
            con.Fn00_Assert_Open();

            var folder = GetSettingFolder(scope, userIdentity);

            var o = await con.LoadAsync(folder, nameof(SettingRecord), guid, true);
            return (SettingRecord)o;
        }

        /// <summary>
        /// Save the settings, either application or user scoped.
        /// </summary>
        public async Task SettingSave(
            mmConnection con, SettingScope scope, string userIdentity, SettingRecord record)
        {
            // mm save synchronization

            con.Fn00_Assert_Open();

            var folder = GetSettingFolder(scope, userIdentity);

            await con.IoSaveAsync(record, null, folder);
        }


        /// <summary>
        /// Load holidays.
        /// </summary>
        public async Task<Holidays> HolidaysLoad(mmConnection con)
        {
            AssertMMLock(con, nameof(con));

            var r = new Holidays();
            try
            {
                r = await con.HolidaysLoad();
            }
            catch (Exception)
            { }

            r.Url = d.hb.첿첽();    // after load !!!

            return r;
        }

        /// <summary>
        /// Save holidays.
        /// </summary>
        public async Task HolidaysSave(mmConnection con, Holidays holidays)
        {
            AssertMMLock(con, nameof(con));

            holidays.Url = d.hb.첿첽();    // before save !!!

            await con.IoSaveAsync(holidays);
        }

        #region Driver neu

        /// <summary>
        /// Metadata-only load of expected messages.
        /// 
        /// N.B. -> Requires a CALLER-owned DomainLock(MessageContext) !!!
        /// </summary>
        public async Task<MessageContext> MessageLoadContextMetadata(
            mmConnection con,
            string driverIdentity, string messageIdentity)
        {
            AssertMMLock(con, nameof(con));
            return await con.MessageLoadContextMetadata(driverIdentity, messageIdentity);
        }

        /// <summary>
        /// Save the message context for the given driver.
        /// This operation requires a DomainLock(MessageContext) held by the caller !!!
        /// </summary>
        public async Task MessageSaveContextMetadata(
            mmConnection con,
            string driverIdentity, MessageContext ctx)
        {
            AssertMMLock(con, nameof(con));
            await con.MessageSaveContextMetadata(driverIdentity, ctx);
        }



        #endregion

        #region Driver GDD


        /// <summary>
        /// Open of the shared data lock.
        /// 
        /// N.B.: Always use this operation!!!
        /// </summary>
        public async Task<mmLock> DriverOpenDataProcessingLockAsync(
            string driverIdentity,
            TimeSpan? waitTime = null)
        {
            var con = this.database.EnumerateConnections().First();

            var r = await con.LockCreateAsync(
                this.companyFolder, d.hb.뎠뎖뇠뗡돬, driverIdentity,
                mmLockLifetime.Persistent);

            return r;
        }

        /// <summary>
        /// Open of the shared evaluation lock.
        /// 
        /// N.B.: Always use this operation!!!
        /// </summary>
        public async Task<mmLock> DriverOpenEvaluationLockAsync(
            string driverIdentity)
        {
            var con = this.database.EnumerateConnections().First();

            // A key of its own beside the data-processing lock (as the vehicle's evaluation lock
            // has): the evaluation worker holds both at once.
            var r = await con.LockCreateAsync(
                this.companyFolder, d.hb.뎠뎖뇠뗡돬, driverIdentity + "/evaluation", mmLockLifetime.Persistent);

            return r;
        }

        /// <summary>
        /// Load only the driver data asynchron.
        /// 
        /// N.B.: It's required to have a valid Domain Lock !!!
        /// </summary>
        public async Task<Driver> DriverLoadMetadataOnly(mmConnection con, string identity)
        {
            DriverAssertIdentity(identity);
            AssertMMLock(con, nameof(con));

            var o = await con.LoadAsync(Combine(companyFolder, nameof(Driver), identity), nameof(Driver), false);
            var r = (Driver)o;

            return r;
        }

        /// <summary>
        /// Delete the driver for good - irreversable !!!
        /// 
        /// N.B.: It's required to have a valid Domain Lock !!!
        /// </summary>
        public async Task DriverDeleteAsync(mmConnection con, string identity)
        {
            DriverAssertIdentity(identity);
            AssertMMLock(con, nameof(con));

            var o = await DriverLoadMetadataOnly(con, identity);
            await ContextDelete(con, o);
        }

        /// <summary>The card load under the name the readable import worker (Core.ExportWorker) calls.</summary>
        internal Task<DriverCard> LoadDriverCard(mmConnection con, string driverIdentity, string cardIdentity) => DriverCardLoadAsync(con, driverIdentity, cardIdentity);

        /// <summary>
        /// Make shure that the current database file's connection still has write access ... we have a lock.
        /// Get the driver data and return the save card.
        /// </summary>
        internal async Task<DriverCard> DriverCardLoadAsync(mmConnection con, string driverIdentity, string cardIdentity)
        {
            AssertMMLock(con, nameof(con));

            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            var r = await dr.CardLoadAsync(cardIdentity);
            return r;
        }

        /// <summary>
        /// Load driver data and metadata (including documents), read only, without lock.
        /// </summary>
        public async Task<Driver> DriverLoadWithDocuments(mmConnection con, string identity)
        {
            var o = await DriverLoadMetadataOnly(con, identity);
            await o.LoadDocumentsAsync();

            return (Driver)o;
        }

        /// <summary>
        /// Save all driver data and metadata , except documents.
        /// 
        /// Documents must be saved by another API -> each document must be saved separately.      
        /// 
        /// N.B.: It's required to have a valid Domain Lock !!!
        /// </summary>
        public async Task DriverSaveAsync(mmConnection con, Driver driver, mmSaveOptions? opts = null)
        {
            AssertMMLock(con, nameof(con));
            DriverAssertSave(driver);

            driver.Root = CompanyID;

            var r = await con.SaveAsync(driver, opts);
        }

        /// <summary>
        /// Save the document, enforces `User.Identity` is set (documents must only be saved when the user is on database (negative search about this)).
        /// May be a case when document is added automatically (without db)?
        /// </summary>
        public async Task DriverDocumentSaveAsync(
            mmConnection con, string driverIdentity, DriverDocument document)
        {
            AssertMMLock(con, nameof(con));
            DriverAssertSaveDocument(document);

            await con.DriverDocumentSaveAsync(driverIdentity, document);
        }

        /// <summary>
        /// Delete the document by identity.
        /// </summary>
        public async Task DriverDocumentDeleteAsync(mmConnection con, string driverIdentity, string documentIdentity)
        {
            AssertMMLock(con, nameof(con));

            await con.DriverDocumentDeleteAsync(driverIdentity, documentIdentity);   
        }


        /// <summary>
        /// Load all drivers associated to the current user.
        /// </summary>
        public async Task<List<Driver>> DriversLoad(mmConnection con)
        {
            var r = await con.DriversLoad();
            return r;
        }

        /// <summary>
        /// Load the card downloads - a list of downloaded cards and their download result (CSV and PDF).
        /// 
        /// N.B.: Reads metadata (CSV, PDF) and MediaData (DDD and other) for card download
        /// </summary>
        public async Task<List<DriverCard>> DriverLoadCardDownloads(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.CardLoadListAsync();
            return r;
        }

        /// <summary>
        /// Load the card downloads - a list of downloaded cards and their download result (CSV and PDF).
        /// 
        /// N.B.: Reads metadata (DDD, PDF) and MediaData (DDD) for card download
        /// </summary>
        public async Task<List<DriverCard>> DriverLoadCardDownloadsInfo(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.CardLoadListInfoAsync();
            return r;
        }


        /// <summary>
        /// Load the card downloads - a list of downloaded cards and their download result (CSV and PDF).
        /// 
        /// N.B.: Reads metadata (CSV, PDF) and MediaData (DDD and other) for card download
        /// </summary>
        public async Task<DriverCard_Download> DriverLoadCardDownload(mmConnection con, string driverIdentity, string cardIdentity, string fileHash)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.CardLoadDownload(cardIdentity, fileHash);
            return r;
        }

        /// <summary>
        /// Load only the driver documents.
        /// </summary>
        public async Task<List<DriverDocument>> DriverLoadDocuments(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.LoadDocumentsAsync();
            return r;
        }

        /// <summary>
        /// Load the given datasource info.
        /// </summary>
        public async Task<DriverDataSource> DriverLoadDataSourceInfo(
            mmConnection con, string driverIdentity, string dataSourceIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.DataSourceLoadInfoAsync(dataSourceIdentity);
            return r;
        }

        /// <summary>
        /// Load all datasources - headers only.
        /// 
        /// N.B.: datasource files contain two compressed json streams 
        ///       with the first containing the header and the 2nd with the data.
        ///       This API only sets the `Info` property and doesn't fill `Data` property.
        /// </summary>
        public async Task<List<DriverDataSource>> DriverLoadDataSources(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.DataSourceLoadListAsync();
            return r;
        }

        /// <summary>
        /// Load the given datasource data.
        /// 
        /// N.B.: this method reads the complete datasource file.
        /// </summary>
        public async Task<DriverDataSource> DriverLoadDataSourceData(mmConnection con, string driverIdentity, string dataSourceIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.DataSourceLoadDataAsync(dataSourceIdentity);
            return r;
        }

        /// <summary>
        /// Load the driver's data.
        /// </summary>
        public async Task<DriverData> DriverLoadData(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);
            var r = await dr.DataLoadAsync();
            return r;
        }

        /// <summary>
        /// Load all driver's regulation evaluations.
        /// </summary>
        public async Task<List<DriverRegulationEvaluation>?> DriverLoadRegulationEvaluationsMetadata(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            var e = await dr.EvaluationLoadAsync();
            var r = await dr.RegulationEvaluationsLoadAsync(e.RegulationEvaluationOids);
            return r;
        }

        /// <summary>
        /// Load all driver's evaluation data.
        /// </summary>
        public async Task<DriverEvaluation> DriverLoadEvaluationMetadata(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            var r = await dr.EvaluationLoadAsync();
            return r;
        }

        /// <summary>
        /// Save driver's evaluation data.
        /// </summary>
        public async Task DriverSaveEvaluationMetadata(mmConnection con, string driverIdentity, DriverEvaluation eval)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            await dr.EvaluationSaveAsync(eval);
        }


        /// <summary>
        /// Save driver's evaluation overview.
        /// </summary>
        public async Task DriverSaveEvaluationOverview(mmConnection con, string driverIdentity, DriverEvaluationOverview overview)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            await dr.EvaluationOverviewSaveAsync(overview);
        }

        /// <summary>
        /// Load driver's evaluation overview.
        /// </summary>
        public async Task<DriverEvaluationOverview> DriverLoadEvaluationOverview(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            var r = await dr.EvaluationOverviewLoadAsync();
            return r;
        }

        /// <summary>
        /// Load driver's evaluation context.
        /// </summary>
        public async Task<DriverEvaluationContext> DriverLoadEvaluationContextMetadata(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            var r = await dr.EvaluationContextLoadAsync();
            return r;
        }

        /// <summary>
        /// Load driver's evaluation complete.
        /// </summary>
        public async Task<DriverEvaluation> DriverLoadEvaluationComplete(mmConnection con, string driverIdentity)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            var r = await dr.EvaluationCompleteLoadAsync();
            return r;
        }

        /// <summary>
        /// Save driver's evaluation complete.
        /// </summary>
        public async Task DriverSaveEvaluationComplete(mmConnection con, string driverIdentity, DriverEvaluation eval)
        {
            var dr = await DriverLoadMetadataOnly(con, driverIdentity);

            await dr.EvaluationCompleteSaveAsync(eval);
        }


        /// <summary>
        /// Load the card list of the given driver.
        /// </summary>
        internal async Task<List<DriverCard>> DriverCardLoadListAsync(mmConnection con, string driverIdentity)
        {
            return await con.DriverCardLoadListAsync(driverIdentity);
        }

        /// <summary>The driver's card list, under the name the calculation triggers call.</summary>
        internal Task<List<DriverCard>> DriverLoadCards(mmConnection con, string driverIdentity) => DriverCardLoadListAsync(con, driverIdentity);

        #endregion

        #region Driver fleet

        /// <summary>
        /// Load the vehicles.
        /// 
        /// N.B.: Drivers and Vehicles belong to the same company (install) !!!
        /// </summary>
        public async Task<List<Vehicle>> VehiclesLoad(mmConnection con)
        {
            AssertMMLock(con, nameof(con));

            var folder = Top;
            var result = await con.IoLoadListAsync<Vehicle>(folder);
            return result;
        }
        #endregion
    }
}
