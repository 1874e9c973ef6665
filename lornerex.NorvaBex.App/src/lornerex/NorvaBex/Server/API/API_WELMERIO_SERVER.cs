/*
 * Exposes the NorvaBex operations as typed async methods over one HTTP client. A caller builds an
 * instance from a server address and then awaits any method with its request object. The request
 * goes through the matching Controller_NorvaBex entry and the shared client, and the reply comes
 * back as the typed response. The only state is the client field set in the constructor, so calls
 * may be made in any order and at the same time. Nothing in this class orders or serializes
 * concurrent calls.
 */
using System;

using lornerex.App.Web; 
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Server.API
{
    /// <summary>
    /// Client-side implementation of API_WELMERIO_INTERFACE. Each method hands its request to the
    /// Controller_NorvaBex entry of the same name, awaits the reply and returns it unchanged. No
    /// method here validates, retries, caches or converts anything. Any rule about which call must
    /// come first, or which values are allowed, is checked elsewhere or not at all.
    /// </summary>
    public class API_WELMERIO_SERVER : API_WELMERIO_INTERFACE
    {
        /// <summary>
        /// This one client is created once in the constructor and passed to every call. All
        /// requests made through one instance therefore use the same server address. There is no
        /// setter, so pointing at another server means making a new API_WELMERIO_SERVER.
        /// </summary>
        bbHttpSharedClient rp; 
        /// <summary>
        /// The address text is handed on as is, with no trimming or format check in this class, so
        /// any parsing or rejection of a malformed address happens inside bbHttpSharedClient.
        /// </summary>
        public API_WELMERIO_SERVER(String serverAddress)
        {
            // The client lives as long as this instance, and no method of this class disposes rp
            // or releases whatever it holds.
            this.rp = new bbHttpSharedClient(serverAddress);
        }
        /// <summary>
        /// Lets a caller pass an already built Uri. Both overloads end in the same state: rp holds
        /// a freshly created client for that address.
        /// </summary>
        public API_WELMERIO_SERVER(System.Uri serverAddress)
        {
            this.rp = new bbHttpSharedClient(serverAddress);
        }
        /// <summary>
        /// Because the method is async, an exception raised by CallAsync is stored in the returned
        /// task and surfaces when the caller awaits it, not at the call itself. A null request is
        /// passed on as null.
        /// </summary>
        public async System.Threading.Tasks.Task<API_Login_Response> Login(API_Login_Request request)
        {
            // The compiler ties the reply type to the entry used: Controller_NorvaBex.Login must
            // yield API_Login_Response, so pairing a method with the wrong entry fails to build
            // instead of failing at run time.
            return await Controller_NorvaBex.Login.CallAsync(rp, request);
        }

        /// <summary>
        /// Logout uses the same rp as Login, and this class keeps no login state of its own. Any
        /// session data must travel in the request and response objects or in the client.
        /// </summary>
        public async System.Threading.Tasks.Task<API_Logout_Response> Logout(API_Logout_Request request)
        {
            return await Controller_NorvaBex.Logout.CallAsync(rp, request);
        }

        /// <summary>
        /// RegulationsLoad and RegulationsDefaultLoad are separate entries. This class does not
        /// fall back from one to the other when a load returns nothing.
        /// </summary>
        public async System.Threading.Tasks.Task<API_RegulationsLoad_Response> RegulationsLoad(API_RegulationsLoad_Request request)
        {
            return await Controller_NorvaBex.RegulationsLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_RegulationsDefaultLoad_Response> RegulationsDefaultLoad(API_RegulationsDefaultLoad_Request request)
        {
            return await Controller_NorvaBex.RegulationsDefaultLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DashBoardLoad_Response> DashBoardLoad(API_DashBoardLoad_Request request)
        {
            return await Controller_NorvaBex.DashBoardLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_CompanyLoad_Response> CompanyLoad(API_CompanyLoad_Request request)
        {
            return await Controller_NorvaBex.CompanyLoad.CallAsync(rp, request);
        }

        /// <summary>
        /// The save methods report their outcome only through the returned response. A caller that
        /// needs to know whether a save took effect must inspect that object, because no result is
        /// checked on this side.
        /// </summary>
        public async System.Threading.Tasks.Task<API_CompanySave_Response> CompanySave(API_CompanySave_Request request)
        {
            return await Controller_NorvaBex.CompanySave.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_UserLoad_Response> UserLoad(API_UserLoad_Request request)
        {
            return await Controller_NorvaBex.UserLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_UserSave_Response> UserSave(API_UserSave_Request request)
        {
            return await Controller_NorvaBex.UserSave.CallAsync(rp, request);
        }

        /// <summary>
        /// FileSave and FileSaveFinalize share nothing here except rp. Any link between a save and
        /// its later finalize has to be carried by the caller inside the two request objects.
        /// </summary>
        public async System.Threading.Tasks.Task<API_FileSave_Response> FileSave(API_FileSave_Request request)
        {
            return await Controller_NorvaBex.FileSave.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_FileSaveFinalize_Response> FileSaveFinalize(API_FileSaveFinalize_Request request)
        {
            return await Controller_NorvaBex.FileSaveFinalize.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverLoad_Response> DriverLoad(API_DriverLoad_Request request)
        {
            return await Controller_NorvaBex.DriverLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverSave_Response> DriverSave(API_DriverSave_Request request)
        {
            return await Controller_NorvaBex.DriverSave.CallAsync(rp, request);
        }

        /// <summary>
        /// Like every method here, the evaluation runs wherever the Controller_NorvaBex entry sends
        /// it. This method adds no local computation, so changing how the evaluation behaves means
        /// changing the request or the far side.
        /// </summary>
        public async System.Threading.Tasks.Task<API_DriverEvaluateCustom_Response> DriverEvaluateCustom(API_DriverEvaluateCustom_Request request)
        {
            return await Controller_NorvaBex.DriverEvaluateCustom.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleLoad_Response> VehicleLoad(API_VehicleLoad_Request request)
        {
            return await Controller_NorvaBex.VehicleLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverDocumentSave_Response> DriverDocumentSave(API_DriverDocumentSave_Request request)
        {
            return await Controller_NorvaBex.DriverDocumentSave.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverDocumentDelete_Response> DriverDocumentDelete(API_DriverDocumentDelete_Request request)
        {
            return await Controller_NorvaBex.DriverDocumentDelete.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_ReportsList_Response> ReportsList(API_ReportsList_Request request)
        {
            return await Controller_NorvaBex.ReportsList.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_ReportBuild_Response> ReportBuild(API_ReportBuild_Request request)
        {
            return await Controller_NorvaBex.ReportBuild.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_MessageSetState_Response> MessageSetState(API_MessageSetState_Request request)
        {
            return await Controller_NorvaBex.MessageSetState.CallAsync(rp, request);
        }

        /// <summary>
        /// The returned task completes only when the awaited CallAsync task completes. A long
        /// rebuild therefore keeps the caller's await pending for as long as the call itself takes.
        /// </summary>
        public async System.Threading.Tasks.Task<API_DriverDataRebuild_Response> DriverDataRebuild(API_DriverDataRebuild_Request request)
        {
            return await Controller_NorvaBex.DriverDataRebuild.CallAsync(rp, request);
        }

        /// <summary>
        /// The folder value travels inside the request. This class neither checks that the path
        /// exists nor adjusts it for the local machine.
        /// </summary>
        public async System.Threading.Tasks.Task<API_BackupFolderSet_Response> BackupFolderSet(API_BackupFolderSet_Request request)
        {
            return await Controller_NorvaBex.BackupFolderSet.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverDownloadsLoad_Response> DriverDownloadsLoad(API_DriverDownloadsLoad_Request request)
        {
            return await Controller_NorvaBex.DriverDownloadsLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverFilesLoadInfo_Response> DriverFilesLoadInfo(API_DriverFilesLoadInfo_Request request)
        {
            return await Controller_NorvaBex.DriverFilesLoadInfo.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverFileLoadData_Response> DriverFileLoadData(API_DriverFileLoadData_Request request)
        {
            return await Controller_NorvaBex.DriverFileLoadData.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverFileAnalyze_Response> DriverFileAnalyze(API_DriverFileAnalyze_Request request)
        {
            return await Controller_NorvaBex.DriverFileAnalyze.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleFilesLoadInfo_Response> VehicleFilesLoadInfo(API_VehicleFilesLoadInfo_Request request)
        {
            return await Controller_NorvaBex.VehicleFilesLoadInfo.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleFileLoadData_Response> VehicleFileLoadData(API_VehicleFileLoadData_Request request)
        {
            return await Controller_NorvaBex.VehicleFileLoadData.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleFileAnalyze_Response> VehicleFileAnalyze(API_VehicleFileAnalyze_Request request)
        {
            return await Controller_NorvaBex.VehicleFileAnalyze.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleMessageSetState_Response> VehicleMessageSetState(API_VehicleMessageSetState_Request request)
        {
            return await Controller_NorvaBex.VehicleMessageSetState.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleDownloadsLoad_Response> VehicleDownloadsLoad(API_VehicleDownloadsLoad_Request request)
        {
            return await Controller_NorvaBex.VehicleDownloadsLoad.CallAsync(rp, request);
        }

        /// <summary>
        /// DriverArchive and DriverDelete are separate entries with no confirmation step in
        /// between. A caller must choose the right one, because this class adds no guard against
        /// calling the destructive one.
        /// </summary>
        public async System.Threading.Tasks.Task<API_DriverArchive_Response> DriverArchive(API_DriverArchive_Request request)
        {
            return await Controller_NorvaBex.DriverArchive.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_DriverDelete_Response> DriverDelete(API_DriverDelete_Request request)
        {
            return await Controller_NorvaBex.DriverDelete.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleArchive_Response> VehicleArchive(API_VehicleArchive_Request request)
        {
            return await Controller_NorvaBex.VehicleArchive.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleDocumentsSave_Response> VehicleDocumentsSave(API_VehicleDocumentsSave_Request request)
        {
            return await Controller_NorvaBex.VehicleDocumentsSave.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_SettingLoad_Response> SettingLoad(API_SettingLoad_Request request)
        {
            return await Controller_NorvaBex.SettingLoad.CallAsync(rp, request);
        }

        /// <summary>
        /// SettingSave and SettingLoad keep no local copy of settings between calls. After a save,
        /// a fresh load is the only way here to see what the far side now holds.
        /// </summary>
        public async System.Threading.Tasks.Task<API_SettingSave_Response> SettingSave(API_SettingSave_Request request)
        {
            return await Controller_NorvaBex.SettingSave.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_HolidayCountriesLoad_Response> HolidayCountriesLoad(API_HolidayCountriesLoad_Request request)
        {
            return await Controller_NorvaBex.HolidayCountriesLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_HolidaysLoad_Response> HolidaysLoad(API_HolidaysLoad_Request request)
        {
            return await Controller_NorvaBex.HolidaysLoad.CallAsync(rp, request);
        }

        /// <summary>
        /// HolidayOverridesLoad and HolidayOverridesSave form a load and save pair. Because no
        /// state is kept between them, two callers saving in turn are not merged or checked against
        /// each other here.
        /// </summary>
        public async System.Threading.Tasks.Task<API_HolidayOverridesLoad_Response> HolidayOverridesLoad(API_HolidayOverridesLoad_Request request)
        {
            return await Controller_NorvaBex.HolidayOverridesLoad.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_HolidayOverridesSave_Response> HolidayOverridesSave(API_HolidayOverridesSave_Request request)
        {
            return await Controller_NorvaBex.HolidayOverridesSave.CallAsync(rp, request);
        }

        public async System.Threading.Tasks.Task<API_VehicleDelete_Response> VehicleDelete(API_VehicleDelete_Request request)
        {
            return await Controller_NorvaBex.VehicleDelete.CallAsync(rp, request);
        }

        /// <summary>
        /// To add an operation, declare it on API_WELMERIO_INTERFACE, which makes the build fail
        /// until this class implements it. Then add a method here in the same shape, awaiting the
        /// matching Controller_NorvaBex entry with rp.
        /// </summary>
        public async System.Threading.Tasks.Task<API_VehicleDataRebuild_Response> VehicleDataRebuild(API_VehicleDataRebuild_Request request)
        {
            // Awaiting and returning, instead of returning the task directly, keeps this method in
            // the async exception flow described for Login and adds this method as a frame on the
            // await path.
            return await Controller_NorvaBex.VehicleDataRebuild.CallAsync(rp, request);
        }
    }
}
