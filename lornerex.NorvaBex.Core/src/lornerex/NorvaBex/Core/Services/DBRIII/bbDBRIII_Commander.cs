/*
 * Wraps a remote vehicle data service and a local smart card reader behind one commander. The
 * nested DBR-00 commander turns each call into a MobileAPI.asmx web method carrying the server
 * user and password. Its DBR_* methods pick the SVC_* or REMDB_* method by comparing the vehicle
 * index with DBR01_INDEX_START. The outer commander builds that nested commander and a DBR-01
 * commander from the same progress object, hands company lookups to the DBR-01 one, and sends
 * command bytes to a card, switching the vehicle's protocol and throwing a retry exception when
 * the command or the card reply does not fit.
 */
using System;
using System.Text;
using PCSC.Exceptions;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Web;
using lornerex.App.SmartCard;
using lornerex.NorvaBex.Interface.Services.SmartCardReaders;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Interface.Helpers;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public partial class bbDBRIII_Commander
    {
        /// <summary>
        /// Vehicle indexes at or above this value use the SVC_* web methods and get their padded ID
        /// prefixed to written commands; lower indexes use the REMDB_* methods.
        /// </summary>
        public const int DBR01_INDEX_START = 3000;

        /// <summary>
        /// Bundles the index and server login that every vehicle-scoped web call sends, plus
        /// LastCommand, which SCR_Read copies into the APDU it returns.
        /// </summary>
        public class VehicleInfo
        {
            public int VehicleIndex { get; set; }
            /// <summary>
            /// Left-pads the decimal index with zeros to six characters, so 42 gives "000042" and
            /// 3001 gives "003001"; indexes with more than six digits are not shortened.
            /// </summary>
            public string VehicleID => VehicleIndex.ToString().PadLeft(6, '0');
            public string VehiclePIN { get; set; }
            public string ServerUser { get; set; }
            public string ServerPassword { get; set; }
            /// <summary>
            /// Should be set before SCR_Read is called, since its value becomes the Command of the
            /// returned APDU.
            /// </summary>
            public string LastCommand { get; set; }

            public VehicleInfo(int vehicleIndex, string vehiclePIN, string serverUser, string serverPassword)
            {
                VehicleIndex = vehicleIndex;
                VehiclePIN = vehiclePIN;
                ServerUser = serverUser;
                ServerPassword = serverPassword;
            }
        }

        /// <summary>
        /// Holds a server read reply split into a leading refresh number and the text after it.
        /// </summary>
        public class ReadResult
        {
            private readonly int _refresh;
            public int Refresh => _refresh;
            private readonly string _value;
            public string Value => _value;

            /// <summary>
            /// Expects four digits, one separator character, then the value: "0030|abc" gives
            /// Refresh 30 and Value "abc", and a five-character string gives an empty Value. A
            /// string of four characters or fewer throws with the text appended, and non-digit
            /// characters in the first four make int.Parse throw.
            /// </summary>
            public ReadResult(string str)
            {
                // A null reply and the KEYWORD_NULL keyword are both treated as no data rather
                // than parsed.
                if (str == null || str == bbConstants.KEYWORD_NULL)
                {
                    throw new Exception(bbDBRIII_Strings.ReadNull);
                }
                else if (str.Length < 5)
                {
                    throw new Exception(bbDBRIII_Strings.ReadFormat + str);
                }
                _refresh = int.Parse(str.Substring(0, 4));
                _value = str.Substring(5);
            }
            /// <summary>
            /// Builds a result directly, with none of the string format checks.
            /// </summary>
            public ReadResult(int refreshh, string value)
            {
                _refresh = refreshh;
                _value = value;
            }
        }

        /// <summary>
        /// Pairs a command label with its text Value; APDUC converts that Value to the bytes sent
        /// to the card.
        /// </summary>
        private class APDU
        {
            public string Command { get; set; }
            public string Value { get; set; }
            public byte[] APDUC() => Value.StringToByteArray();
            /// <summary>
            /// Used for log output, joining the label and value with the APDU text from the strings
            /// table.
            /// </summary>
            public override string ToString() => Command + bbDBRIII_Strings.APDU + Value;
            public APDU(string cmd)
            {
                Command = cmd;
            }
            /// <summary>The unit's status the command came with.</summary>
            public string Status() => Command;
            public string GetCommand() => Command;
            public string ToHex() => Value;
            public APDU(string cmd, string val)
            {
                Command = cmd;
                Value = val;
            }
            /// <summary>
            /// Drops the last two characters of Value; a Value shorter than two characters makes
            /// Substring throw.
            /// </summary>
            public void TrimCRC()
            {
                Value = Value.Substring(0, Value.Length - 2);
            }
        }

        public partial class bbDBR00_Commander
        {
            private bbWebClient _web;

            private readonly bbAppProgress_ths _pr;
            public bbAppProgress_ths Progress => _pr;

            /// <summary>
            /// Gives this commander its own progress node under the caller's, named with the DBR00
            /// string, and stores the given web client for all calls below.
            /// </summary>
            public bbDBR00_Commander(bbWebClient webClient, bbAppProgress_ths parentProgress = null)
            {
                _web = webClient;
                _pr = new bbAppProgress_ths(bbDBRIII_Strings.DBR00, parentProgress);
            }
            /// <summary>
            /// The web methods in this class post one named MobileAPI.asmx method with the login
            /// parameters first; where a result is returned it is cast to the expected type, so a
            /// reply of another type throws InvalidCastException.
            /// </summary>
            public async Task<DBR00.Server.API.CompanyInfo> API_GetCompanyInfo(string serverUser, string serverPassword, bool refreshFolderInfo)
            {
                return (DBR00.Server.API.CompanyInfo)(await _web.WebServiceAsync("MobileAPI.asmx", "GetCompanyInfo",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Refresh", refreshFolderInfo)));
            }
            public async Task<byte[]> API_DownloadFile(string serverUser, string serverPassword, int index, string filename)
            {
                return (byte[])(await _web.WebServiceAsync("MobileAPI.asmx", "DownloadFile",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Index", index),
                                    new WebParm("Filename", filename)
                                ));
            }
            /// <summary>
            /// The raw string reply is parsed by ReadResult, so a null or short reply surfaces as
            /// an exception here rather than a null result.
            /// </summary>
            public async Task<ReadResult> API_Read(string serverUser, string serverPassword, int index)
            {
                string str = (string)(await _web.WebServiceAsync("MobileAPI.asmx", "API_Read",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Index", index)
                                ));
                return new ReadResult(str);
            }
            /// <summary>
            /// Writes a value at the index; no result is read back.
            /// </summary>
            public async Task API_Write(string serverUser, string serverPassword, int index, string value)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "API_Write",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Index", index),
                                    new WebParm("Value", value)
                                );
            }
            public async Task<string> API_SvcRead(string serverUser, string serverPassword, int index)
            {
                return (string)(await _web.WebServiceAsync("MobileAPI.asmx", "API_SvcRead",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Index", index)
                                ));
            }
            public async Task API_SvcWrite(string serverUser, string serverPassword, int index, string value)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "API_SvcWrite",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Index", index),
                                    new WebParm("Value", value)
                                );
            }
            public async Task<ServiceInfo> API_SvcInfo(string serverUser, string serverPassword, int index)
            {
                return (ServiceInfo)(await _web.WebServiceAsync("MobileAPI.asmx", "API_SvcInfo",
                                    new WebParm(bbWebClient.UserNameElement, serverUser),
                                    new WebParm(bbWebClient.PasswordElement, serverPassword),
                                    new WebParm("Index", index)
                                ));
            }
            /// <summary>
            /// The REMDB_* methods serve vehicles below DBR01_INDEX_START and take index and login
            /// from the VehicleInfo.
            /// </summary>
            public async Task REMDB_Write(VehicleInfo vi, string cmd)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "REMDB_Write",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("Command", cmd)
                                    );
            }
            /// <summary>
            /// The timeout is sent to the server as TimeoutSec; the 80 default applies only when
            /// this is called directly, since DBR_Read passes its own timeoutSec.
            /// </summary>
            public async Task<string> REMDB_Read(VehicleInfo vi, int timeout = 80)
            {
                string ret_val = (string)await _web.WebServiceAsync("MobileAPI.asmx", "REMDB_Read",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("TimeoutSec", timeout)
                );

                return ret_val;
            }
            public async Task REMDB_Unlock(VehicleInfo vi)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "REMDB_Unlock",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex)
                                    );
            }
            public async Task REMDB_Configure(VehicleInfo vi, string command, string data)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "REMDB_Configure",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("Command", command),
                                    new WebParm("Data", data)
                                    );
            }
            /// <summary>
            /// Unlike REMDB_Write, this adds the vehicle's six-digit ID to the command for high
            /// indexes before sending it.
            /// </summary>
            public async Task SVC_Write(VehicleInfo vi, string cmd)
            {
                string str = cmd;

                // For index 3001 and command "X" the sent Command is "003001", the CHAR_COMMA
                // separator, then "X"; below 3000 the command is sent unchanged.
                if (vi.VehicleIndex >= DBR01_INDEX_START)
                    str = vi.VehicleID + bbConstants.CHAR_COMMA + cmd;

                await _web.WebServiceAsync("MobileAPI.asmx", "SVC_Write",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("Command", str)
                                    );
            }
            /// <summary>
            /// Both RefreshSec and TimeoutSec go to the server, and the reply string is returned as
            /// is, including null.
            /// </summary>
            public async Task<string> SVC_Read(VehicleInfo vi, int refreshSec = 1, int timeoutSec = 100)
            {
                string str = (string)await _web.WebServiceAsync("MobileAPI.asmx", "SVC_Read",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("RefreshSec", refreshSec),
                                    new WebParm("TimeoutSec", timeoutSec)
                );
                return str;
            }
            public async Task SVC_Unlock(VehicleInfo vi)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "SVC_Unlock",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex)
                                    );
            }
            public async Task SVC_Configure(VehicleInfo vi, string command, string data)
            {
                await _web.WebServiceAsync("MobileAPI.asmx", "SVC_Configure",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("Command", command),
                                    new WebParm("Data", data)
                                    );
            }
            public async Task<string> SVC_GetConfig(VehicleInfo vi, string command)
            {
                return (string)await _web.WebServiceAsync("MobileAPI.asmx", "SVC_GetConfig",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("Command", command)
                );
            }
            /// <summary>
            /// The DBR_* methods are the routing layer: index 3000 and up goes to SVC_*, anything
            /// lower to REMDB_*.
            /// </summary>
            public async Task DBR_Write(VehicleInfo vi, string cmd)
            {
                if (vi.VehicleIndex >= DBR01_INDEX_START)
                    await SVC_Write(vi, cmd);
                else
                    await REMDB_Write(vi, cmd);
            }
            /// <summary>
            /// REMDB_Read has no refresh parameter, so refreshSec is dropped on that branch and the
            /// REMDB call gets timeoutSec, 100 by default, instead of its own 80.
            /// </summary>
            public async Task<string> DBR_Read(VehicleInfo vi, int refreshSec = 1, int timeoutSec = 100)
            {
                if (vi.VehicleIndex >= DBR01_INDEX_START)
                    return await SVC_Read(vi, refreshSec, timeoutSec);
                else
                    return await REMDB_Read(vi, timeoutSec);
            }
            public async Task DBR_Unlock(VehicleInfo vi)
            {
                if (vi.VehicleIndex >= DBR01_INDEX_START)
                    await SVC_Unlock(vi);
                else
                    await REMDB_Unlock(vi);
            }
            public async Task DBR_Configure(VehicleInfo vi, string command, string data)
            {
                if (vi.VehicleIndex >= DBR01_INDEX_START)
                    await SVC_Configure(vi, command, data);
                else
                    await REMDB_Configure(vi, command, data);
            }
            /// <summary>
            /// Only the SVC side can report configuration; lower indexes get KEYWORD_DASH without
            /// any web call.
            /// </summary>
            public async Task<string> DBR_GetConfig(VehicleInfo vi, string command)
            {
                if (vi.VehicleIndex >= DBR01_INDEX_START)
                    return await SVC_GetConfig(vi, command);
                else
                    return bbConstants.KEYWORD_DASH;
            }

            /// <summary>
            /// The card command bytes travel as a Base64 string in the APDU parameter.
            /// </summary>
            private async Task SCR_Write(VehicleInfo vi, byte[] apdu)
            {
                string str = Convert.ToBase64String(apdu);
                await _web.WebServiceAsync("MobileAPI.asmx", "SCR_Write",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex),
                                    new WebParm("APDU", str)
                );
            }
            /// <summary>
            /// Wraps the raw reply string as the APDU Value and tags it with the vehicle's
            /// LastCommand, so callers can tell which command the reply belongs to.
            /// </summary>
            private async Task<APDU> SCR_Read(VehicleInfo vi)
            {
                string str = (string)await _web.WebServiceAsync("MobileAPI.asmx", "SCR_Read",
                                    new WebParm(bbWebClient.UserNameElement, vi.ServerUser),
                                    new WebParm(bbWebClient.PasswordElement, vi.ServerPassword),
                                    new WebParm("Index", vi.VehicleIndex)
                );
                return new APDU(vi.LastCommand, str);
            }
            private Task DBR_SendBytes(VehicleInfo vi, byte[] bytes) => SCR_Write(vi, bytes);
        }

        /// <summary>
        /// Progress object passed in by the caller and also handed to both nested commanders.
        /// </summary>
        private bbAppProgress_ths _pr;
        private bbDBR00_Commander mDBR00;
        private bbDBR01_Commander mDBR01;

        /// <summary>
        /// Both commanders get the same progress object; the DBR-00 one nests its own node under
        /// it, and the DBR-01 one gets the shared HTTP client instead of the web client.
        /// </summary>
        public bbDBRIII_Commander(bbWebClient webClient, bbHttpSharedClient sharedClient, bbAppProgress_ths progress)
        {
            _pr = progress;
            mDBR00 = new bbDBR00_Commander(webClient, progress);
            mDBR01 = new bbDBR01_Commander(sharedClient, progress);
        }
        /// <summary>
        /// Throws when no company is given. Only companies whose van info reports the DBR-01
        /// database version get a result; others log a DBR-00 line and get null.
        /// </summary>
        public async Task<bbDBRIII_CompanyInfos> GetCompanyInfos(bbDBRIIIFirma_ths firma, bool refreshFolderInfo)
        {
            if (firma == null)
                throw new Exception(bbDBRIII_Strings.CompanyNone);

            if (firma.UkazVAN.DBR_Version == DB_DBRIII_VANInfos_ths.DATABASE_VERSION) // DBR-01
            {
                return await mDBR01.GetCompanyInfos(firma, refreshFolderInfo);
            }
            else // DBR-00
            {
                // Indent and Outdent bracket the info line so it prints one level deeper in the
                // progress log.
                _pr.Indent();
                _pr.WriteInfo("DBR-00");
                _pr.Outdent();
            }
            return null;
        }
        /// <summary>
        /// Sends one command to the card and returns its raw reply. The error argument is the
        /// layout class, 0 or 1, that the caller expects. tryError classifies the command bytes,
        /// and a known class that differs means the vehicle's protocol does not match. Each
        /// protocol mismatch ends the same way: SwitchProtocol, then an exception with the Retry
        /// text, so a retry runs with the other protocol.
        /// </summary>
        private byte[] SCR_Read(bbSmartCard sc, bbDBRIIIVozidlo_ths dbrVehicle, int error, APDU cm)
        {
            byte[] ret_apdu = cm.APDUC();
            // -1 means the command bytes match none of the known layouts, in which case no
            // protocol check is made.
            int derr = tryError(ret_apdu);
            if (derr != -1 && derr != error)
            {
                dbrVehicle.SwitchProtocol();
                throw new Exception(bbDBRIII_Strings.Retry);
            }

            try
            {
                _pr.WriteDebug(bbDBRIII_Strings.APDUS + error.ToString() + bbDBRIII_Strings.VALUE + cm.Value, color: ConsoleColor.DarkGray);
                // The command is converted from Value again here; the earlier conversion feeds
                // only the layout check.
                byte[] rsp = sc.Transmit(cm.APDUC());
                _pr.WriteDebug(bbDBRIII_Strings.APDUR + error.ToString() + bbDBRIII_Strings.VALUE + rsp.ByteArrayToString(), color: ConsoleColor.DarkGray);

                // A reply of exactly 67 00 is the ISO 7816 wrong-length status, taken as a sign
                // that the command used the other protocol's layout.
                if (rsp.Length == 2 && rsp[0] == 0x67 && rsp[1] == 0x00)
                {
                    _pr.WriteWarning(bbDBRIII_Strings.hs0292, ConsoleColor.Yellow);
                    dbrVehicle.SwitchProtocol();
                    throw new Exception(bbDBRIII_Strings.Retry);
                }
                return rsp;
            }
            catch (PCSCException ex)
            {
                // Only an invalid-protocol failure is turned into a protocol switch and retry;
                // other reader errors are rethrown unchanged.
                if (ex is InvalidProtocolException)
                {
                    _pr.WriteWarning(bbDBRIII_Strings.hs0293, ConsoleColor.Yellow);
                    dbrVehicle.SwitchProtocol();
                    throw new Exception(bbDBRIII_Strings.Retry);
                }
                throw;
            }
        }
        /// <summary>
        /// Returns 1 or 0 for the two lengths of each known command layout and -1 for anything
        /// else. That includes null, arrays under two bytes and known headers with other lengths.
        /// </summary>
        private int tryError(byte[] ret_apdu)
        {
            int ret_val = -1;
            if (ret_apdu == null || ret_apdu.Length < 2) return ret_val;

            // The three header checks differ in their second byte, so at most one can set the
            // result. For this header, 22 bytes gives 1 and 21 gives 0.
            if (ret_apdu[0] == 0x00 && ret_apdu[1] == 0x88) // EPROM
            {
                if (ret_apdu.Length == 22) ret_val = 1;
                if (ret_apdu.Length == 21) ret_val = 0;
            }
            // Here 15 bytes gives 1 and 14 gives 0; any other length leaves -1.
            if (ret_apdu[0] == 0x0c && ret_apdu[1] == 0xb0) // USERDATA read
            {
                if (ret_apdu.Length == 15) ret_val = 1;
                if (ret_apdu.Length == 14) ret_val = 0;
            }
            // Requires at least seven bytes so that the byte at offset 6 can be read.
            if (ret_apdu[0] == 0x0c && ret_apdu[1] == 0xd6 && ret_apdu.Length >= 7) // USERDATA write
            {
                // The byte at offset 6 plus 13 must equal the whole length for 0. With 0x08 there,
                // 21 bytes gives 0, while 22 or any other length gives 1, so this header never
                // yields -1.
                if ((ret_apdu[6] + 13) == ret_apdu.Length) ret_val = 0;
                else ret_val = 1;
            }
            return ret_val;
        }
    }
}
