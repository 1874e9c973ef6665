/*
 * Drives DBR vehicle units in two ways. A nested commander talks over a service channel with a
 * write-then-read handshake, and it also polls a server API until a reply replaces the command it
 * sent. A second commander wraps HTTP requests to the DBR-01 server for company info, file
 * downloads, writes and reads. API_SendCommand must run before API_WaitReply, because the wait
 * compares server values against the LastCommand it records. In the HTTP commander each call
 * builds a request with the company credentials and index, logs through its progress, and passes
 * the request to CallAsync with the shared client.
 */
using lornerex.App;
using lornerex.App.Web;
using System;
using System.Threading.Tasks;
using static lornerex.DBR01.Server.API.Controller_DBR;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public partial class bbDBRIII_Commander
    {
        public partial class bbDBR00_Commander
        {
            /// <summary>
            /// Two-stage handshake: the reply's first two characters must equal the command in
            /// lowercase, and a following "ok" must be answered by a reply starting with "ok". For
            /// command "RS" and reply "rs42", the call returns "42". A reply shorter than two
            /// characters makes Substring throw before the check.
            /// </summary>
            private async Task<string> SVC_SendCommand(VehicleInfo vehicle, string command)
            {
                await SVC_Write(vehicle, command);
                string response = await SVC_Read(vehicle, 1, 100);
                if (response.Substring(0, 2) != command.ToLowerInvariant())
                    throw new Exception("Unexpected response: " + response);
                string echoedData = response.Substring(2);
                // The acknowledgement is sent only after the echo has passed, so a mismatched echo
                // throws without any "ok" being written.
                await SVC_Write(vehicle, "ok");
                response = await SVC_Read(vehicle, 1, 100);
                if (!response.StartsWith("ok"))
                    throw new Exception("Unexpected response: " + response);
                return echoedData;
            }

            async Task API_SendCommand(VehicleInfo vehicle, string command)
            {
                Progress.WriteDebug("Sending command: " + command);
                await API_SvcWrite(vehicle.ServerUser, vehicle.ServerPassword, vehicle.VehicleIndex, command);
                // Recorded after the write so API_WaitReply can tell the unanswered command apart
                // from a fresh reply. If the write throws, the previous value stays.
                vehicle.LastCommand = command;
            }

            /// <summary>
            /// Returns the first server value that differs from LastCommand. The deadline is
            /// checked only after each pause, so with a timeout of 30 and a delay of 5 the wait can
            /// run one pause past 30 seconds before throwing. A delay of 0 polls without pausing.
            /// </summary>
            async Task<string> API_WaitReply(VehicleInfo vehicle, int timeOutSeconds, int delaySecCheckStatus)
            {
                DateTime max = DateTime.UtcNow.AddSeconds(timeOutSeconds);
                // Read once before any pause, so a reply already present returns at once.
                string dbrResponse = await API_SvcRead(vehicle.ServerUser, vehicle.ServerPassword, vehicle.VehicleIndex);
                while (dbrResponse == vehicle.LastCommand)
                {
                    await Task.Delay(1000 * delaySecCheckStatus);
                    if (DateTime.UtcNow > max)
                        throw new Exception("API vehicle communication timed out");
                    dbrResponse = await API_SvcRead(vehicle.ServerUser, vehicle.ServerPassword, vehicle.VehicleIndex);
                }
                Progress.WriteDebug("Response received: " + dbrResponse);
                return dbrResponse;
            }

            async Task SVC_GoToMenu(VehicleInfo vehicle)
            {
                Progress.WriteMessage("Go to menu", ConsoleColor.White);
                // Sends the exit command and the vehicle PIN in one write. The read after it
                // passes 10 where the command handshake passes 1.
                await SVC_Write(vehicle, "XIT 1\r" + vehicle.VehiclePIN);
                var result = await SVC_Read(vehicle, 10, 100);
                if (!result.StartsWith("ok"))
                    throw new Exception("Unexpected response while navigating to menu: " + result);
            }
        }

        public class bbDBR01_Commander
        {
            public bbAppProgress_ths Progress { get { return progress; } }

            public bbDBR01_Commander(bbHttpSharedClient webClient, bbAppProgress_ths parentProgress = null)
            {
                http = webClient;
                // Named "DBR01" and attached under the parent progress when one is given, since
                // parentProgress defaults to null.
                progress = new bbAppProgress_ths("DBR01", parentProgress);
            }

            public async Task<lornerex.DBR01.Server.API.CompanyInfo> API_GetCompanyInfo(string companyUser, string companyPassword, bool refreshFolderInfo)
            {
                var request = new lornerex.DBR01.Server.API.Company_GetInfo_Request();
                request.CompanyUser = companyUser;
                request.CompanyPassword = companyPassword;
                request.RefreshFolder = refreshFolderInfo;
                var response = await lornerex.DBR01.Server.API.Controller_DBR.Company_GetInfo.CallAsync(http, request);
                return response.Info;
            }

            public async Task<byte[]> API_DownloadFile(string serverUser, string serverPassword, int index, string filename)
            {
                var request = new lornerex.DBR01.Server.API.Company_GetFile_Request();
                request.CompanyUser = serverUser;
                request.CompanyPassword = serverPassword;
                request.Index = index;
                request.FileName = filename;

                // Logged before the request, so the message appears even when the call fails.
                progress.WriteMessage("Downloading file from IDX " + index.ToString() + ": " + filename, ConsoleColor.White);

                var response = await lornerex.DBR01.Server.API.Controller_DBR.Company_GetFile.CallAsync(http, request);
                return response.FileData;
            }

            internal async Task API_Write(string companyUser, string companyPassword, int index, string value)
            {
                var request = new lornerex.DBR01.Server.API.Company_Write_Request();
                request.CompanyUser = companyUser;
                request.CompanyPassword = companyPassword;
                request.Index = index;
                request.Value = value;

                progress.WriteMessage("Executing command on IDX " + index.ToString() + ": " + value, ConsoleColor.White);

                // The response is not inspected, so finishing the call is all this method reports.
                var response = await lornerex.DBR01.Server.API.Controller_DBR.Company_Write.CallAsync(http, request);
            }

            internal async Task<ReadResult> API_Read(string companyUser, string companyPassword, int index)
            {
                var request = new lornerex.DBR01.Server.API.Company_Read_Request();
                request.CompanyUser = companyUser;
                request.CompanyPassword = companyPassword;
                request.Index = index;

                progress.WriteMessage("Reading DBR state from IDX " + index.ToString(), ConsoleColor.White);

                var response = await lornerex.DBR01.Server.API.Controller_DBR.Company_Read.CallAsync(http, request);

                // Copies the response's Refresh and Value into a ReadResult for callers.
                var result = new ReadResult(response.Refresh, response.Value);
                return result;
            }

            /// <summary>The company's info from the DBR-01 server.</summary>
            public async Task<bbDBRIII_CompanyInfos> GetCompanyInfos(bbDBRIIIFirma_ths firma, bool refreshFolderInfo)
            {
                var infos = new bbDBRIII_CompanyInfos();
                // Only Info01 is filled, from the firma's ServerUser and ServerPassword.
                infos.Info01 = await API_GetCompanyInfo(firma.ServerUser, firma.ServerPassword, refreshFolderInfo);
                return infos;
            }

            /// <summary>
            /// Shared HTTP client passed to each CallAsync. The constructor assigns it, and this
            /// class never creates one.
            /// </summary>
            bbHttpSharedClient http;
            readonly bbAppProgress_ths progress;
        }
    }
}
