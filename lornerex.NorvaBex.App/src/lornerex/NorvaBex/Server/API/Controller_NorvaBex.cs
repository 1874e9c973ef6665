/*
 * Gathers the application's API methods in one static class, with one public static field per
 * operation. Each field is a bbHttpMethod typed with a matching request and response class from
 * lornerex.NorvaBex.API.Interface. Every field is constructed with nameof its own name, so the
 * string handed to the constructor is exactly the field name, for example "Login" or
 * "DriverFileAnalyze", with no "/api/" prefix of the kind the licensing Controller writes out. The
 * entries cover login and logout, regulations, the dashboard, company and user data, backup
 * folders, file saving, drivers, vehicles, settings, holidays, reports and message states.
 */
using lornerex.App.Web;
using lornerex.NorvaBex;

namespace lornerex.NorvaBex.Server.API
{
    /// <summary>
    /// As a static class it is never instantiated. Its field initializers run in textual order the
    /// first time any member is used, and none of them reads another field, so reordering the
    /// fields only changes the order in which the constructors run.
    /// </summary>
    public static class Controller_NorvaBex
    {
        /// <summary>
        /// Types are fully qualified because, inside namespace lornerex.NorvaBex.Server.API, a name
        /// beginning with API would bind to that enclosing namespace rather than to
        /// lornerex.NorvaBex.API. The using directive for lornerex.NorvaBex does not bring nested
        /// namespaces into scope either. The target-typed new(nameof(Login)) passes the string
        /// "Login".
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_Login_Request, lornerex.NorvaBex.API.Interface.API_Login_Response> Login = new(nameof(Login));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_Logout_Request, lornerex.NorvaBex.API.Interface.API_Logout_Response> Logout = new(nameof(Logout));
        /// <summary>
        /// RegulationsLoad and RegulationsDefaultLoad take distinct request and response classes,
        /// so each keeps its own string and type pair even though the names differ only by Default.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_RegulationsLoad_Request, lornerex.NorvaBex.API.Interface.API_RegulationsLoad_Response> RegulationsLoad = new(nameof(RegulationsLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_RegulationsDefaultLoad_Request, lornerex.NorvaBex.API.Interface.API_RegulationsDefaultLoad_Response> RegulationsDefaultLoad = new(nameof(RegulationsDefaultLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DashBoardLoad_Request, lornerex.NorvaBex.API.Interface.API_DashBoardLoad_Response> DashBoardLoad = new(nameof(DashBoardLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_CompanyLoad_Request, lornerex.NorvaBex.API.Interface.API_CompanyLoad_Response> CompanyLoad = new(nameof(CompanyLoad));
        /// <summary>
        /// Load and Save come as separate fields for company, user, driver and setting data.
        /// Renaming either field also changes its constructor string, because the string comes from
        /// nameof.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_CompanySave_Request, lornerex.NorvaBex.API.Interface.API_CompanySave_Response> CompanySave = new(nameof(CompanySave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_UserLoad_Request, lornerex.NorvaBex.API.Interface.API_UserLoad_Response> UserLoad = new(nameof(UserLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_UserSave_Request, lornerex.NorvaBex.API.Interface.API_UserSave_Response> UserSave = new(nameof(UserSave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_BackupFolderSet_Request, lornerex.NorvaBex.API.Interface.API_BackupFolderSet_Response> BackupFolderSet = new(nameof(BackupFolderSet));
        /// <summary>
        /// FileSave and FileSaveFinalize are separate methods with their own request and response
        /// types, and nothing in this class links one call to the other.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_FileSave_Request, lornerex.NorvaBex.API.Interface.API_FileSave_Response> FileSave = new(nameof(FileSave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_FileSaveFinalize_Request, lornerex.NorvaBex.API.Interface.API_FileSaveFinalize_Response> FileSaveFinalize = new(nameof(FileSaveFinalize));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverLoad_Request, lornerex.NorvaBex.API.Interface.API_DriverLoad_Response> DriverLoad = new(nameof(DriverLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverSave_Request, lornerex.NorvaBex.API.Interface.API_DriverSave_Response> DriverSave = new(nameof(DriverSave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverEvaluateCustom_Request, lornerex.NorvaBex.API.Interface.API_DriverEvaluateCustom_Response> DriverEvaluateCustom = new(nameof(DriverEvaluateCustom));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverDocumentSave_Request, lornerex.NorvaBex.API.Interface.API_DriverDocumentSave_Response> DriverDocumentSave = new(nameof(DriverDocumentSave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverDocumentDelete_Request, lornerex.NorvaBex.API.Interface.API_DriverDocumentDelete_Response> DriverDocumentDelete = new(nameof(DriverDocumentDelete));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverDataRebuild_Request, lornerex.NorvaBex.API.Interface.API_DriverDataRebuild_Response> DriverDataRebuild = new(nameof(DriverDataRebuild));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverArchive_Request, lornerex.NorvaBex.API.Interface.API_DriverArchive_Response> DriverArchive = new(nameof(DriverArchive));
        /// <summary>
        /// Driver data is reached through DriverDownloadsLoad, DriverFilesLoadInfo,
        /// DriverFileLoadData and DriverFileAnalyze. The vehicle entries that follow mirror the
        /// last three with their own Vehicle types, so changing a driver request class leaves the
        /// matching vehicle method untouched.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverDownloadsLoad_Request, lornerex.NorvaBex.API.Interface.API_DriverDownloadsLoad_Response> DriverDownloadsLoad = new(nameof(DriverDownloadsLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverFilesLoadInfo_Request, lornerex.NorvaBex.API.Interface.API_DriverFilesLoadInfo_Response> DriverFilesLoadInfo = new(nameof(DriverFilesLoadInfo));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverFileLoadData_Request, lornerex.NorvaBex.API.Interface.API_DriverFileLoadData_Response> DriverFileLoadData = new(nameof(DriverFileLoadData));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverFileAnalyze_Request, lornerex.NorvaBex.API.Interface.API_DriverFileAnalyze_Response> DriverFileAnalyze = new(nameof(DriverFileAnalyze));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleFilesLoadInfo_Request, lornerex.NorvaBex.API.Interface.API_VehicleFilesLoadInfo_Response> VehicleFilesLoadInfo = new(nameof(VehicleFilesLoadInfo));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleFileLoadData_Request, lornerex.NorvaBex.API.Interface.API_VehicleFileLoadData_Response> VehicleFileLoadData = new(nameof(VehicleFileLoadData));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleFileAnalyze_Request, lornerex.NorvaBex.API.Interface.API_VehicleFileAnalyze_Response> VehicleFileAnalyze = new(nameof(VehicleFileAnalyze));
        /// <summary>
        /// VehicleMessageSetState and the later MessageSetState are distinct fields with distinct
        /// types and strings, so neither can stand in for the other.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleMessageSetState_Request, lornerex.NorvaBex.API.Interface.API_VehicleMessageSetState_Response> VehicleMessageSetState = new(nameof(VehicleMessageSetState));
        /// <summary>
        /// DriverDelete is declared among the vehicle entries. Its position only affects
        /// initialization order, so look for it by name rather than by grouping.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_DriverDelete_Request, lornerex.NorvaBex.API.Interface.API_DriverDelete_Response> DriverDelete = new(nameof(DriverDelete));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleLoad_Request, lornerex.NorvaBex.API.Interface.API_VehicleLoad_Response> VehicleLoad = new(nameof(VehicleLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleDataRebuild_Request, lornerex.NorvaBex.API.Interface.API_VehicleDataRebuild_Response> VehicleDataRebuild = new(nameof(VehicleDataRebuild));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleArchive_Request, lornerex.NorvaBex.API.Interface.API_VehicleArchive_Response> VehicleArchive = new(nameof(VehicleArchive));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleDocumentsSave_Request, lornerex.NorvaBex.API.Interface.API_VehicleDocumentsSave_Response> VehicleDocumentsSave = new(nameof(VehicleDocumentsSave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_SettingLoad_Request, lornerex.NorvaBex.API.Interface.API_SettingLoad_Response> SettingLoad = new(nameof(SettingLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_SettingSave_Request, lornerex.NorvaBex.API.Interface.API_SettingSave_Response> SettingSave = new(nameof(SettingSave));
        /// <summary>
        /// The holiday entries are four fields: one for countries, one for holidays, and a
        /// load/save pair for overrides. Each has its own request and response class.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_HolidayCountriesLoad_Request, lornerex.NorvaBex.API.Interface.API_HolidayCountriesLoad_Response> HolidayCountriesLoad = new(nameof(HolidayCountriesLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_HolidaysLoad_Request, lornerex.NorvaBex.API.Interface.API_HolidaysLoad_Response> HolidaysLoad = new(nameof(HolidaysLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_HolidayOverridesLoad_Request, lornerex.NorvaBex.API.Interface.API_HolidayOverridesLoad_Response> HolidayOverridesLoad = new(nameof(HolidayOverridesLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_HolidayOverridesSave_Request, lornerex.NorvaBex.API.Interface.API_HolidayOverridesSave_Response> HolidayOverridesSave = new(nameof(HolidayOverridesSave));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleDownloadsLoad_Request, lornerex.NorvaBex.API.Interface.API_VehicleDownloadsLoad_Response> VehicleDownloadsLoad = new(nameof(VehicleDownloadsLoad));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_VehicleDelete_Request, lornerex.NorvaBex.API.Interface.API_VehicleDelete_Response> VehicleDelete = new(nameof(VehicleDelete));
        /// <summary>
        /// ReportsList and ReportBuild are separate methods, so listing reports and building one
        /// use unrelated request types.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_ReportsList_Request, lornerex.NorvaBex.API.Interface.API_ReportsList_Response> ReportsList = new(nameof(ReportsList));
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_ReportBuild_Request, lornerex.NorvaBex.API.Interface.API_ReportBuild_Response> ReportBuild = new(nameof(ReportBuild));
        /// <summary>
        /// To add an operation, add a field here with its own request and response classes. The
        /// field name becomes the constructor string through nameof, and the compiler already
        /// rejects duplicate field names, so each string in this class is distinct.
        /// </summary>
        public static bbHttpMethod<lornerex.NorvaBex.API.Interface.API_MessageSetState_Request, lornerex.NorvaBex.API.Interface.API_MessageSetState_Response> MessageSetState = new(nameof(MessageSetState));
    }
}
