/*
 * Exposes a request/response API over one company's data. Each public method takes an Interface
 * request, hands its fields to the `company` object created by the first Login, and wraps the
 * result in a response object, mostly with no logic of its own. CreateAsync builds a ready core by
 * opening an SQLite database file inside the given folder. The parameterless constructor leaves
 * the database unset until OpenCompanyDatabaseAsync opens it. Login must run before any method
 * that touches `company`, because only Login assigns that field. Login issues tokens kept in
 * `sessions`; the user, setting and holiday calls resolve a token to a user and throw when it is
 * unknown, while the other calls take no token.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.Holidays;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using static lornerex.NorvaBex.API.API_WELMERIO_CORE;
using DriverDownloadFileInfo = lornerex.NorvaBex.API.Interface.DriverDownloadFileInfo;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace lornerex.NorvaBex.API
{
    public class API_WELMERIO_CORE : lornerex.NorvaBex.API.Interface.API_WELMERIO_INTERFACE
    {
#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Console progress writer shared by Login and Logout, which print their messages through
        /// it in white. It is created once per core instance.
        /// </summary>
        private App.bbAppProgress_ths progress = new(d.hb.뎓뎝(), null);
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>Company the login window offers first and the init login opens (any folder-safe name passes API_DATABASE.AssertDBName).</summary>
        public const string DB_DEFAULT_KUPRO_ID = "default";

        /// <summary>
        /// Assigned by the private constructor when built through CreateAsync, and replaced by
        /// OpenCompanyDatabaseAsync. It stays null after the parameterless constructor until that
        /// method runs.
        /// </summary>
        internal MishmashDB.mmDB Database;
        /// <summary>
        /// The folder that holds the database file, readable from outside only through IOfolder.
        /// </summary>
        private string ioFolder;

        /// <summary>
        /// Sets both file size limits in one call. Until this runs, each limit keeps its
        /// int.MaxValue default from the backing fields below.
        /// </summary>
        internal void Prms(int MaxDriverCardFileSize, int MaxVehicleUnitFileSize) { MaxDriverCardFileSize_Value = MaxDriverCardFileSize; MaxVehicleUnitFileSize_Value = MaxVehicleUnitFileSize; }

        /// <summary>
        /// Filled in the constructor with report types from two assemblies. It is readonly, so
        /// ReportsList always reads the same registry for the life of the core.
        /// </summary>
        internal readonly Registration.ReportRegistry reportRegistry =  new Registration.ReportRegistry();
        /// <summary>The report registry the report queue worker calls.</summary>
        internal Registration.ReportRegistry ReportRegistry => reportRegistry;
        /// <summary>
        /// Null until the first successful Login. Every delegating method below dereferences it, so
        /// they require a prior Login.
        /// </summary>
        private 돛.돝 company = null;
        /// <summary>
        /// The CompanyID from the first Login only, since later logins take the other branch.
        /// ReportBuild passes it on with every report request.
        /// </summary>
        private string companyId;
        /// <summary>
        /// Created once per core, and the same instance is handed to every DriverEvaluateCustom
        /// call.
        /// </summary>
        private readonly 돛.뎨 evaluationCache = new();

        /// <summary>
        /// Token store: Login adds a session, Logout removes one, and the token-checked methods
        /// look the user up here.
        /// </summary>
        private readonly Domain.SessionStore sessions = new();

        /// <summary>
        /// Both limits start at int.MaxValue and change only through Prms or the private setters.
        /// </summary>
        private int MaxDriverCardFileSize_Value = int.MaxValue;
        private int MaxVehicleUnitFileSize_Value = int.MaxValue;

        /// <summary>
        /// The private setters mean code outside this class can change the limits only through
        /// Prms.
        /// </summary>
        internal int MaxDriverCardFileSize { get => MaxDriverCardFileSize_Value; private set => MaxDriverCardFileSize_Value = value; }
        internal int MaxVehicleUnitFileSize { get => MaxVehicleUnitFileSize_Value; private set => MaxVehicleUnitFileSize_Value = value; }

        /// <summary>
        /// The licence's driver and vehicle count limits (IdentityLimitGuard, the dashboard's licence
        /// part). Nothing hands the core a limit, so none holds: int.MaxValue, as an unset limit reads.
        /// </summary>
        internal int MaxDrivers() => int.MaxValue;
        internal int MaxVehicles() => int.MaxValue;

        internal string IOfolder => ioFolder;

        /// <summary>
        /// Stores the database and folder, then registers reports from this core's own assembly and
        /// from the assembly that holds Reports.rep_Base. ReportsList can therefore offer report
        /// types defined in either assembly.
        /// </summary>
        private API_WELMERIO_CORE(MishmashDB.mmDB mishmashDB, string iofolder)
        {
            Database = mishmashDB;
            ioFolder = iofolder;

            reportRegistry.Add(typeof(API_WELMERIO_CORE).Assembly);
            reportRegistry.Add(typeof(Reports.rep_Base).Assembly);
        }

        /// <summary>
        /// The older generation's start (the old core 돝's 덷): a core with no database yet;
        /// OpenCompanyDatabaseAsync then opens the database in the folder and logs the company's user in.
        /// </summary>
        internal API_WELMERIO_CORE() : this(null, null)
        {
        }

        /// <summary>
        /// Sets Database and ioFolder on this core before awaiting the company login. If
        /// FROM_COMPANY_LOGIN throws, the core still holds the opened database and folder.
        /// </summary>
        internal async Task<API_DATABASE> OpenCompanyDatabaseAsync(string databaseFolder, string companyId, string user, string password, bool enableCreateCompany, bool vehicleSettings, 돛.WelmerioSettings settings, object regulations)
        {
            // The type registry is initialised before the database opens, matching the order in
            // CreateAsync, so both start paths register types first.
            Registration.TypeRegistry.Init();
            // The file name and second argument come from the same d.hb calls as in CreateAsync,
            // so both paths open the same file in a given folder.
            Database = await MishmashDB.mmDB_SQLite.CreateAsync(System.IO.Path.Combine(databaseFolder, d.hb.돔뎟()), d.hb.돔돡());
            ioFolder = databaseFolder;
            return await API_DATABASE.FROM_COMPANY_LOGIN(Database, companyId, user, password, enableCreateCompany);
        }

        public static async Task<API_WELMERIO_CORE> CreateAsync(string databaseFolder)
        {
            // The launcher runs only when the running app's type is J_Welmerio_140; every other
            // app type goes straight to opening the database.
            if (lornerex.App.bbApp.AppInfo.AppType == App.bbAppType.J_Welmerio_140) Startup.Launcher.Launch();

            // Vypíš do konzoly cestu DB
#pragma warning disable CS0618 // Type or member is obsolete
            App.bbAppProgress_ths _progress = new(d.hb.뎓뎝(), null);
            // Prints the folder before anything is opened, so the path shows even if opening later
            // fails.
            _progress.WriteMessage($"{d.hb.돔돃()}{databaseFolder}", ConsoleColor.White);

            Registration.TypeRegistry.Init();

#pragma warning restore CS0618 // Type or member is obsolete

            // The database file sits directly inside databaseFolder; the full path is printed only
            // after CreateAsync has opened it.
            string dbPath = System.IO.Path.Combine(databaseFolder, d.hb.돔뎟());
            var db = await MishmashDB.mmDB_SQLite.CreateAsync(dbPath, d.hb.돔돡());
            _progress.WriteMessage($"{d.hb.돔돆()}{dbPath}", ConsoleColor.White);

            // The folder passed here becomes ioFolder, exposed through IOfolder.
            return new API_WELMERIO_CORE(db, databaseFolder);
        }



        /// <summary>
        /// The first call creates the company object from the request's company ID, credentials and
        /// EnableCreateCompany flag. Every later call logs the user into that existing company,
        /// passing false, and ignores the request's CompanyID and EnableCreateCompany. Either
        /// branch must finish before a session is added, so a failed login throws and issues no
        /// token.
        /// </summary>
        public async Task<Interface.API_Login_Response> Login(Interface.API_Login_Request request)
        {
            if (company is null)
            {
                // companyId is set before Create is awaited. If Create throws, companyId keeps the
                // new value while company stays null, and the next Login takes this branch again.
                companyId = request.CompanyID;
                company = await 돛.돝.Create(this, request.CompanyID, request.User, request.Password, request.EnableCreateCompany, null);
                progress.WriteMessage($"{d.hb.돔뎄()}{request.CompanyID}{d.hb.돔돗()}{request.User}{d.hb.돛뎑()}", ConsoleColor.White);
            }
            else
            {
                await company.Services_Agent_Login_Account(request.User, request.Password, false);
                progress.WriteMessage($"{d.hb.돔덮()}{request.User}{d.hb.돛뎑()}", ConsoleColor.White);
            }

            // The token comes from the session store only after the login step succeeded; the
            // response carries nothing else.
            var result = sessions.Add(request.User);
            return new Interface.API_Login_Response
            {
                Token = result.Token
            };
        }

        /// <summary>
        /// Looks the user up before removing the token so the message can name them. An unknown
        /// token gives null here, and the message then uses a fallback text.
        /// </summary>
        public Task<Interface.API_Logout_Response> Logout(Interface.API_Logout_Request request)
        {
            var user = sessions.User(request.Token);
            sessions.Remove(request.Token);
            progress.WriteMessage($"{d.hb.뎓뎾()}{user?.User ?? d.hb.돏뎱()}{d.hb.돛뎑()}", ConsoleColor.White);
            return Task.FromResult(new API_Logout_Response());
        }

        /// <summary>
        /// Returns whatever company.돖() yields, with no session check. RegulationsDefaultLoad below
        /// calls the same method but passes the request's CountryCode.
        /// </summary>
        public Task<API_RegulationsLoad_Response> RegulationsLoad(API_RegulationsLoad_Request request)
        {
            var response = new API_RegulationsLoad_Response
            {
                Regulations = company.돖()
            };
            return Task.FromResult(response);
        }

        public Task<API_RegulationsDefaultLoad_Response> RegulationsDefaultLoad(API_RegulationsDefaultLoad_Request request)
        {
            var response = new API_RegulationsDefaultLoad_Response
            {
                Regulations = company.돖(request.CountryCode)
            };
            return Task.FromResult(response);
        }


        /// <summary>
        /// The dashboard is built from the request's UtcSince value.
        /// </summary>
        public async Task<Interface.API_DashBoardLoad_Response> DashBoardLoad(Interface.API_DashBoardLoad_Request request)
        {
            var response = new Interface.API_DashBoardLoad_Response();
            response.Dashboard = await company.CompanyGetDashboard(request.UtcSince);
            return response;
        }

        /// <summary>
        /// Passes the raw request data to the company and returns the company's result unchanged.
        /// </summary>
        public async Task<Interface.API_FileSave_Response> FileSave(Interface.API_FileSave_Request request)
        {
            var response = new Interface.API_FileSave_Response();
            response.Result = await company.SaveFile(request.Data);
            return response;
        }

        /// <summary>
        /// Takes nothing from the request. It awaits the company step and returns an empty
        /// response.
        /// </summary>
        public async Task<Interface.API_FileSaveFinalize_Response> FileSaveFinalize(Interface.API_FileSaveFinalize_Request request)
        {
            await company.뎙();
            return new Interface.API_FileSaveFinalize_Response();
        }

        /// <summary>
        /// All five request values are passed straight through, including the Documents, Data,
        /// Evaluation and ForceReevaluation flags.
        /// </summary>
        public async Task<Interface.API_DriverLoad_Response> DriverLoad(Interface.API_DriverLoad_Request request)
        {
            var response = new Interface.API_DriverLoad_Response();
            response.Driver = await company.LoadDriverAsync(request.DriverIdentity, request.Documents, request.Data, request.Evaluation, request.ForceReevaluation);
            return response;
        }

        public async Task<Interface.API_DriverSave_Response> DriverSave(Interface.API_DriverSave_Request request)
        {
            // This path always passes true as SaveDriverAsync's second argument.
            await company.SaveDriverAsync(request.Driver, true);
            return new Interface.API_DriverSave_Response();
        }
        /// <summary>
        /// Completes synchronously with a static call on the cache and request.Export. It never
        /// reads `company`, so it works before any Login.
        /// </summary>
        public Task<Interface.API_DriverEvaluateCustom_Response> DriverEvaluateCustom(Interface.API_DriverEvaluateCustom_Request request)
        {
            return Task.FromResult(new Interface.API_DriverEvaluateCustom_Response
            {
                Driver = 돛.돝.덷(evaluationCache, request.Export)
            });
        }

        public async Task<Interface.API_CompanyLoad_Response> CompanyLoad(Interface.API_CompanyLoad_Request request)
        {
            var response = new Interface.API_CompanyLoad_Response();
            response.Company = await company.CompanyLoadMetadata();
            return response;
        }

        public async Task<Interface.API_CompanySave_Response> CompanySave(Interface.API_CompanySave_Request request)
        {
            // A null Company is rejected with ArgumentException before the company object is
            // called, so nothing is saved.
            if (request.Company == null)
                throw new ArgumentException(d.hb.돔뎑());
            await company.CompanySaveMetadata(request.Company);
            return new Interface.API_CompanySave_Response();
        }

        public async Task<Interface.API_UserLoad_Response> UserLoad(Interface.API_UserLoad_Request request)
        {
            // Loads the info of the user the token belongs to, not of any user named in the
            // request. An unknown token throws.
            var session = sessions.User(request.Token) ?? throw new Exception(d.hb.돔돫());
            var response = new Interface.API_UserLoad_Response();
            response.User = await company.Services_Agent_User_Info_Load(session.User);
            return response;
        }
        public async Task<Interface.API_UserSave_Response> UserSave(Interface.API_UserSave_Request request)
        {
            // Updates the session's own user with the request's FullName, Position and Password;
            // an unknown token throws before anything is written.
            var session = sessions.User(request.Token) ?? throw new Exception(d.hb.돔돟());
            await company.Services_Agent_User_Info(session.User, request.FullName, request.Position, request.Password);
            return new Interface.API_UserSave_Response();
        }


        public async Task<Interface.API_SettingLoad_Response> SettingLoad(Interface.API_SettingLoad_Request request)
        {
            var token = sessions.User(request.Token) ?? throw new Exception(d.hb.돔돐());
            // The setting is looked up by scope, the session's user and the request's GUID.
            var load = await company.Services_Agent_Setting_Load(request.Scope, token.User, request.GUID);
            // When the company returns null, the response carries a null Json instead of throwing.
            return new Interface.API_SettingLoad_Response { Json = load?.Json };
        }

        public async Task<Interface.API_SettingSave_Response> SettingSave(Interface.API_SettingSave_Request request)
        {
            var token = sessions.User(request.Token) ?? throw new Exception(d.hb.돔덻());
            // The request's GUID and Json are wrapped into a SettingRecord and stored under the
            // session's user.
            await company.Services_Agent_Setting_Save(request.Scope, token.User, new Interface.SettingRecord { GUID = request.GUID, Json = request.Json });
            return new Interface.API_SettingSave_Response();
        }

        public Task<Interface.API_HolidayCountriesLoad_Response> HolidayCountriesLoad(Interface.API_HolidayCountriesLoad_Request request)
        {
            // The token is checked even though the country list comes from the shared
            // HolidayCalendar_ths.Current rather than from the company.
            if (sessions.User(request.Token) is null)
                throw new Exception(d.hb.뎓데());

            return Task.FromResult(new Interface.API_HolidayCountriesLoad_Response
            {
                Countries = HolidayCalendar_ths.Current.GetCountries()
            });
        }

        public async Task<Interface.API_HolidaysLoad_Response> HolidaysLoad(Interface.API_HolidaysLoad_Request request)
        {
            var token = sessions.User(request.Token) ?? throw new Exception(d.hb.돔돋());
            // Loads all of the company's saved holiday overrides, then picks the entry for the
            // requested country.
            var overridesList = await company.LoadHolidays();
            var overrides = overridesList.Find(request.Country);
            // When no entry exists for the country, overrides is null and null is passed as the
            // override argument. The region, date range and IncludeWeekly flag go to the calendar
            // unchanged.
            var holidays = HolidayCalendar_ths.Current.GetHolidays(request.Country, request.Region, request.From, request.To, request.IncludeWeekly, overrides?.Overrides);
            return new Interface.API_HolidaysLoad_Response
            {
                Holidays = holidays
            };
        }

        public async Task<Interface.API_HolidayOverridesLoad_Response> HolidayOverridesLoad(Interface.API_HolidayOverridesLoad_Request request)
        {
            // Returns the company's whole override list, not only one country's entry;
            // HolidaysLoad does the per-country selection.
            if (sessions.User(request.Token) is null)
                throw new Exception(d.hb.돔뎰());

            return new Interface.API_HolidayOverridesLoad_Response
            {
                Holidays = await company.LoadHolidays()
            };
        }

        public async Task<Interface.API_HolidayOverridesSave_Response> HolidayOverridesSave(Interface.API_HolidayOverridesSave_Request request)
        {
            if (sessions.User(request.Token) is null)
                throw new Exception(d.hb.돔뎃());

            // Saves the request's override list as given after the token check passes.
            await company.SaveHolidays(request.Holidays);
            return new Interface.API_HolidayOverridesSave_Response();
        }

        public Task<Interface.API_BackupFolderSet_Response> BackupFolderSet(Interface.API_BackupFolderSet_Request request)
        {
            // No session check; the folder goes straight to the company and an empty response
            // returns at once.
            company.EnableBackupFolderSetAPI(request.Folder);
            return Task.FromResult(new Interface.API_BackupFolderSet_Response());
        }

        public async Task<Interface.API_DriverDownloadsLoad_Response> DriverDownloadsLoad(Interface.API_DriverDownloadsLoad_Request request)
        {
            var response = new Interface.API_DriverDownloadsLoad_Response();
            // Downloads are limited to the window from TimeBegin to TimeEnd for the given driver.
            response.Downloads = await company.GetDriverCardDownloads(request.DriverIdentity, request.TimeBegin, request.TimeEnd);
            return response;
        }

        public async Task<Interface.API_DriverFilesLoadInfo_Response> DriverFilesLoadInfo(Interface.API_DriverFilesLoadInfo_Request request)
        {
            var files = await company.LoadCardDownloadFilesAsync(request.DriverIdentity);
            return new Interface.API_DriverFilesLoadInfo_Response
            {
                Files = files
            };
        }
        public async Task<API_DriverFileLoadData_Response> DriverFileLoadData(API_DriverFileLoadData_Request request)
        {
            // A single driver file is identified by driver identity, full card number and file
            // hash together; DriverFileAnalyze below uses the same three keys.
            var data = await company.GetDriverCardFileData(request.DriverIdentity, request.FullCardNumber, request.FileHash);
            return new API_DriverFileLoadData_Response
            {
                Download = data
            };
        }


        public async Task<API_DriverFileAnalyze_Response> DriverFileAnalyze(
            API_DriverFileAnalyze_Request request)
        {
            var fileInfo = await company.GetDriverCardDecodedData(request.DriverIdentity, request.FullCardNumber, request.FileHash);
            return new API_DriverFileAnalyze_Response
            {
                FileInfo = fileInfo
            };
        }


        public async Task<API_VehicleFilesLoadInfo_Response> VehicleFilesLoadInfo(API_VehicleFilesLoadInfo_Request request)
        {
            // Vehicle files are keyed by vehicle identity alone here, and by identity plus file
            // hash in the two calls below.
            var files = await company.GetVehicleDownloadsInfo(request.VehicleIdentity);
            return new API_VehicleFilesLoadInfo_Response
            {
                Files = files
            };
        }

        public async Task<API_VehicleFileLoadData_Response> VehicleFileLoadData(API_VehicleFileLoadData_Request request)
        {
            var data = await company.GetVehicleUnitFileData(request.VehicleIdentity, request.FileHash);
            return new API_VehicleFileLoadData_Response
            {
                Download = data
            };
        }

        public async Task<API_VehicleFileAnalyze_Response> VehicleFileAnalyze(API_VehicleFileAnalyze_Request request)
        {
            var fileInfo = await company.GetVehicleUnitDecodedData(request.VehicleIdentity, request.FileHash);

            return new API_VehicleFileAnalyze_Response
            {
                FileInfo = fileInfo
            };
        }


        public async Task<API_VehicleMessageSetState_Response> VehicleMessageSetState(API_VehicleMessageSetState_Request request)
        {
            // The whole request object goes to the company, which reads the message and state from
            // it.
            await company.SetVehicleMessageStateAsync(request);
            return new API_VehicleMessageSetState_Response();
        }


        public async Task<API_VehicleDownloadsLoad_Response> VehicleDownloadsLoad(API_VehicleDownloadsLoad_Request request)
        {
            // Same time-window shape as DriverDownloadsLoad, but for a vehicle identity.
            var downloads = await company.GetVehicleDownloads(
                request.VehicleIdentity,
                request.TimeBegin,
                request.TimeEnd
            );

            return new API_VehicleDownloadsLoad_Response
            {
                Downloads = downloads
            };
        }


        public async Task<API_DriverArchive_Response> DriverArchive(API_DriverArchive_Request request)
        {
            // Mark as archived (true) or unarchived (false)
            await company.DriverArchive(request.DriverIdentity, request.Archived);
            return new API_DriverArchive_Response();
        }

        public async Task<API_DriverDelete_Response> DriverDelete(API_DriverDelete_Request request)
        {
            // Delegates deletion entirely to the company and returns an empty response.
            await company.DriverDelete(request.DriverIdentity);
            return new API_DriverDelete_Response();
        }

        public async Task<API_VehicleArchive_Response> VehicleArchive(API_VehicleArchive_Request request)
        {
            // Mark as archived (true) or unarchived (false)
            await company.Services_Agent_Account_Archive(request.VehicleIdentity, request.Archived);
            return new API_VehicleArchive_Response();
        }



        public async Task<API_VehicleDocumentsSave_Response> VehicleDocumentsSave(API_VehicleDocumentsSave_Request request)
        {
            // The request's document set is passed as a whole for the vehicle.
            await company.VehicleSaveDocuments(request.VehicleIdentity, request.Documents);
            return new API_VehicleDocumentsSave_Response();
        }

        public async Task<API_VehicleDelete_Response> VehicleDelete(API_VehicleDelete_Request request)
        {
            await company.VehicleUnitDelete(request.VehicleIdentity);
            return new API_VehicleDelete_Response();
        }

        public async Task<API_DriverDataRebuild_Response> DriverDataRebuild(API_DriverDataRebuild_Request request)
        {
            // FilesLoaded carries the count the company returns from rebuilding the driver's data;
            // VehicleDataRebuild below does the same for a vehicle.
            var count = await company.DriverCardRebuildData(request.DriverIdentity);
            return new API_DriverDataRebuild_Response
            {
                FilesLoaded = count
            };
        }

        public async Task<API_VehicleDataRebuild_Response> VehicleDataRebuild(API_VehicleDataRebuild_Request request)
        {
            var count = await company.VehicleUnitRebuildData(request.VehicleIdentity);
            return new API_VehicleDataRebuild_Response
            {
                FilesLoaded = count
            };
        }

        public async Task<API_DriverDocumentSave_Response> DriverDocumentSave(API_DriverDocumentSave_Request request)
        {
            // Saves one document for the driver; DriverDocumentDelete below removes one by its
            // DocumentIdentity.
            await company.DriverDocumentSave(request.DriverIdentity, request.Document);
            return new API_DriverDocumentSave_Response();
        }

        public async Task<API_DriverDocumentDelete_Response> DriverDocumentDelete(API_DriverDocumentDelete_Request request)
        {
            await company.DriverDocumentDelete(request.DriverIdentity, request.DocumentIdentity);
            return new API_DriverDocumentDelete_Response();
        }

        public async Task<API_VehicleLoad_Response> VehicleLoad(API_VehicleLoad_Request request)
        {
            var response = new API_VehicleLoad_Response();
            // Always passes false as the second argument; only Data and Evaluation come from the
            // request.
            response.Vehicle = await company.LoadVehicle(request.VehicleIdentity, false, request.Data, request.Evaluation);
            return response;
        }
        public Task<API_ReportsList_Response> ReportsList(API_ReportsList_Request request)
        {
            var response = new API_ReportsList_Response
            {
                Infos = reportRegistry.Get(string.IsNullOrEmpty(request.Language) ? null : request.Language)
            };
            return Task.FromResult(response);
        }

        public async Task<API_ReportBuild_Response> ReportBuild(API_ReportBuild_Request request)
        {
            string user = sessions.User(request.Token)?.User ?? d.hb.돔뎬();
            // Passes the companyId from the first Login together with the whole request. The
            // response returns only after the company call finishes.
            await company.Services_Agent_Report(companyId, request);
            return new API_ReportBuild_Response();
        }
        public async Task<API_MessageSetState_Response> MessageSetState(API_MessageSetState_Request request)
        {
            // Like VehicleMessageSetState, the whole request is handed on and an empty response
            // returned.
            await company.SetMessageState(request);
            return new API_MessageSetState_Response();
        }

    }
}
