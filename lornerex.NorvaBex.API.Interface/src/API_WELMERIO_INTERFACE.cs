/*
 * A single asynchronous service contract in which every operation takes one request object and
 * returns a task of its matching response type, named in pairs such as API_Login_Request and
 * API_Login_Response. The operations cover sessions, regulations, the dashboard, company and user
 * records, file upload, drivers with their documents and files, vehicles with their files,
 * reports, message states, the backup folder, settings and holidays. API_REPORT_INTERFACE.Build is
 * handed an instance of this interface together with an API token, so report code reaches the data
 * through these calls. The interface itself carries no state and fixes no order of calls.
 */
using lornerex.App.Data;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.API.Interface
{
	public interface API_WELMERIO_INTERFACE
	{
		Task<API_Login_Response> Login(API_Login_Request request);
		Task<API_Logout_Response> Logout(API_Logout_Request request);
		Task<API_RegulationsLoad_Response> RegulationsLoad(API_RegulationsLoad_Request request);
		Task<API_RegulationsDefaultLoad_Response> RegulationsDefaultLoad(API_RegulationsDefaultLoad_Request request);
		Task<API_DashBoardLoad_Response> DashBoardLoad(API_DashBoardLoad_Request request);
		Task<API_CompanyLoad_Response> CompanyLoad(API_CompanyLoad_Request request);
		Task<API_CompanySave_Response> CompanySave(API_CompanySave_Request request);
		Task<API_UserLoad_Response> UserLoad(API_UserLoad_Request request);
		Task<API_UserSave_Response> UserSave(API_UserSave_Request request);
		/// <summary>
		/// An upload takes two calls, FileSave and FileSaveFinalize, each with its own request and
		/// response types, and nothing in the contract ties the second to the first.
		/// </summary>
		Task<API_FileSave_Response> FileSave(API_FileSave_Request request);
		Task<API_FileSaveFinalize_Response> FileSaveFinalize(API_FileSaveFinalize_Request request);
		Task<API_DriverLoad_Response> DriverLoad(API_DriverLoad_Request request);
		Task<API_DriverSave_Response> DriverSave(API_DriverSave_Request request);
		Task<API_DriverEvaluateCustom_Response> DriverEvaluateCustom(API_DriverEvaluateCustom_Request request);
		Task<API_DriverDocumentSave_Response> DriverDocumentSave(API_DriverDocumentSave_Request request);
		Task<API_DriverDocumentDelete_Response> DriverDocumentDelete(API_DriverDocumentDelete_Request request);
		Task<API_VehicleLoad_Response> VehicleLoad(API_VehicleLoad_Request request);
		Task<API_ReportsList_Response> ReportsList(API_ReportsList_Request request);
		Task<API_ReportBuild_Response> ReportBuild(API_ReportBuild_Request request);
		/// <summary>
		/// Message state is set through two separate operations, this one and
		/// VehicleMessageSetState, each with its own request type.
		/// </summary>
		Task<API_MessageSetState_Response> MessageSetState(API_MessageSetState_Request request);
		Task<API_BackupFolderSet_Response> BackupFolderSet(API_BackupFolderSet_Request request);
		Task<API_DriverDownloadsLoad_Response> DriverDownloadsLoad(API_DriverDownloadsLoad_Request request);
		Task<API_DriverFilesLoadInfo_Response> DriverFilesLoadInfo(API_DriverFilesLoadInfo_Request request);
		Task<API_DriverFileLoadData_Response> DriverFileLoadData(API_DriverFileLoadData_Request request);
		Task<API_DriverFileAnalyze_Response> DriverFileAnalyze(API_DriverFileAnalyze_Request request);
		Task<API_VehicleFilesLoadInfo_Response> VehicleFilesLoadInfo(API_VehicleFilesLoadInfo_Request request);
		Task<API_VehicleFileLoadData_Response> VehicleFileLoadData(API_VehicleFileLoadData_Request request);
		Task<API_VehicleFileAnalyze_Response> VehicleFileAnalyze(API_VehicleFileAnalyze_Request request);
		Task<API_VehicleMessageSetState_Response> VehicleMessageSetState(API_VehicleMessageSetState_Request request);
		Task<API_VehicleDownloadsLoad_Response> VehicleDownloadsLoad(API_VehicleDownloadsLoad_Request request);
		Task<API_DriverArchive_Response> DriverArchive(API_DriverArchive_Request request);
		Task<API_DriverDelete_Response> DriverDelete(API_DriverDelete_Request request);
		Task<API_VehicleArchive_Response> VehicleArchive(API_VehicleArchive_Request request);
		Task<API_VehicleDocumentsSave_Response> VehicleDocumentsSave(API_VehicleDocumentsSave_Request request);
		Task<API_SettingLoad_Response> SettingLoad(API_SettingLoad_Request request);
		Task<API_SettingSave_Response> SettingSave(API_SettingSave_Request request);
		Task<API_HolidayCountriesLoad_Response> HolidayCountriesLoad(API_HolidayCountriesLoad_Request request);
		Task<API_HolidaysLoad_Response> HolidaysLoad(API_HolidaysLoad_Request request);
		Task<API_HolidayOverridesLoad_Response> HolidayOverridesLoad(API_HolidayOverridesLoad_Request request);
		Task<API_HolidayOverridesSave_Response> HolidayOverridesSave(API_HolidayOverridesSave_Request request);
		Task<API_VehicleDelete_Response> VehicleDelete(API_VehicleDelete_Request request);
		Task<API_DriverDataRebuild_Response> DriverDataRebuild(API_DriverDataRebuild_Request request);
		Task<API_VehicleDataRebuild_Response> VehicleDataRebuild(API_VehicleDataRebuild_Request request);
	}
}
