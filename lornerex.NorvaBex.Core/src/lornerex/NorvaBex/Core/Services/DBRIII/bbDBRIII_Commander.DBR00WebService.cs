/*
 * Sends smart-card APDU commands for a vehicle and talks to a web service through HTTP GET query
 * strings. TransmitCommand reads the command bytes to work out which of two protocol variants they
 * were built for. If that differs from the selected protocol, or the card rejects the command, it
 * calls SwitchProtocol on the vehicle and throws, so the caller can retry with the other variant.
 * The web methods build a query from company, user and usually a vehicle index, then fetch the
 * response through bjt. GetCompanyInfoAsync and ServiceInfo turn the line-based replies into
 * objects.
 */
using lornerex.NorvaBex.Tools;
using lornerex.DBR00.Server.API;
using lornerex.NorvaBex.Core.Services.DBRIII;
using lornerex.NorvaBex.Interface.Services.DBRIII_bbDBR00;
using lornerex.NorvaBex.Internals;
using lornerex.NorvaBex.Interface;
using lornerex.NorvaBex.Interface.Services.DBRIII;
using lornerex.App.Archive;
using lornerex.App.SmartCard;
using lornerex.App.Text;
using PCSC.Exceptions;
using System;
using System.Security.Principal;
using System.Threading.Tasks;
using lornerex.App;
using hb = d.hb;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
  public partial class bbDBRIII_Commander
  {
    public partial class bbDBR00_Commander
    {
      /// <summary>
      /// Returns 0 or 1 for the protocol variant, or -1 when the command is not recognised. For
      /// example, bytes 0,136 with length 22 give 1 and with length 21 give 0. The command needs at
      /// least two bytes, and the 12,214 case reads index 6, so shorter input throws
      /// IndexOutOfRangeException.
      /// </summary>
      int GetCommandProtocol(byte[] command)
      {
        var protocol = -1;
        if (command[0] == 0 && command[1] == 136) { if (command.Length == 22) { protocol = 1; }; if (command.Length == 21) { protocol = 0; } };
        if (command[0] == 12 && command[1] == 176) { if (command.Length == 15) { protocol = 1; }; if (command.Length == 14) { protocol = 0; } };
        if (command[0] == 12 && command[1] == 214)
        {
          // Byte 6 is taken as a length field. If it is 10 and the command length is 23, the
          // result is 0. Any other length gives 1.
          if (command[6] + 13 == command.Length)
          {
            protocol = 0;
          }
          else
          {
            protocol = 1;
          }
        };

        return protocol;
      }

      byte[] TransmitCommand(bbSmartCard card, bbDBRIIIVozidlo_ths vehicle, int protocol, APDU command)
      {
        // The APDU is serialised once here to classify it and again at the transmit call.
        var data = command.APDUC(); var commandProtocol = GetCommandProtocol(data);
        // Unrecognised commands (-1) are sent whatever protocol is selected. The protocol is
        // switched before the throw, so the next attempt uses the other variant.
        if (commandProtocol != -1 && commandProtocol != protocol) { vehicle.SwitchProtocol(); throw new Exception(hb.돏돥()); }
        try
        {
          Progress.WriteDebug($"{hb.돏돉()}{protocol}{hb.돏돑()}{command}", null, hb.돏(), ConsoleColor.DarkGray);
          var response = card.Transmit(command.APDUC());
          Progress.WriteDebug($"{hb.돏돈()}{protocol}{hb.돏돑()}{bbString.ByteArrayToString(response)}", null, hb.돏(), ConsoleColor.DarkGray);
          // A bare status word 67 00 is handled like a protocol mismatch: a warning is logged, the
          // protocol is switched and an exception is thrown instead of the response being
          // returned.
          if (response.Length == 2 && response[0] == 0x67 && response[1] == 0x00) { Progress.WriteWarning($"{hb.돏뎦()}", ConsoleColor.Yellow); vehicle.SwitchProtocol(); throw new Exception(hb.돏돥()); }
          return response;
        }
        catch (PCSCException exception)
        {
          // Only InvalidProtocolException is turned into a protocol switch. Every other
          // PCSCException is rethrown unchanged with its stack trace.
          if (exception is InvalidProtocolException)
          {
            Progress.WriteWarning($"{hb.돏돩()}", ConsoleColor.Yellow);
            vehicle.SwitchProtocol();
            throw new Exception(hb.돏돥());
          }
          throw;
        }
      }

      /// <summary>
      /// Returns the raw bytes of one named file for the given vehicle index, after logging the
      /// vehicle, file name and base URL.
      /// </summary>
      async Task<byte[]> DownloadFileAsync(string company, string user, int vehicle, string fileName)
      {
        var url = hb.돢뎼();
        Progress.WriteMessage($"{hb.돢동()}{vehicle}{hb.돢뎤()}{fileName}", ConsoleColor.White);
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        query.Add(hb.돢돓(), vehicle.ToString());
        query.Add(hb.돢도(), fileName);
        Progress.WriteMessage($"{hb.돢뎪()}{url}", ConsoleColor.White);
        return await bjt.Get_BytesAsync(url + query);
      }

      public async Task<CompanyInfo> GetCompanyInfoAsync(string company, string user, bool extended)
      {
        var url = hb.돢덺();
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        // The extended flag only picks which of two values one query parameter gets.
        if (extended)
        { query.Add(hb.돢뎂(), hb.돎뎯()); }
        else
        { query.Add(hb.돢뎂(), hb.뎝()); }
        var response = await bjt.Get_UTF8Async(url + query);
        // A null reply, or one that equals a fixed value after trimming, throws. A reply starting
        // with a given marker throws with the reply text appended.
        if (response == null || response.Trim() == hb.돏()) { throw new Exception(hb.돢돨()); }
        if (response.StartsWith(hb.돢돂())) { throw new Exception($"{hb.돢덾()}{response}"); }
        var info = new CompanyInfo();
        var script = new bbScript(response);
        CompanyVehicleInfo lastVehicle = null;
        // Each line is read as named parameters, and one line may carry a PIN, a vehicle index, a
        // file name or several of these.
        while (!script.Eof)
        {
          var lineScript = new bbScript(script.ReadLine(hb.돢돪()));
          var values = lineScript.ReadNamedParams();
          var pin = values.GetValue(hb.돢뎻(), (string)null);
          var index = values.GetValue(hb.돢돓(), (string)null);
          var fileName = values.GetValue(hb.돢뎀(), (string)null);
          if (pin != null) { info.PIN = pin; }
          if (index != null)
          {
            var vehicleInfo = new CompanyVehicleInfo();
            vehicleInfo.Index = int.Parse(index);
            // Index, LastActivity and Refresh are parsed strictly. A malformed value throws and
            // aborts the whole parse, so no partial CompanyInfo is returned.
            vehicleInfo.LastActivity = DateTime.Parse(values.GetValue(hb.돢덶(), hb.돏()));
            vehicleInfo.Refresh = int.Parse(values.GetValue(hb.돢덭(), hb.돏()));
            vehicleInfo.Value = values.GetValue(hb.돢뎍(), hb.돏());
            info.Vehicles.Add(vehicleInfo);
            lastVehicle = vehicleInfo;
          }
          // A file belongs to the most recent vehicle line. If a line has both index and file
          // name, the vehicle block runs first and the file gets that same index. A file line
          // before any vehicle line leaves lastVehicle null and throws NullReferenceException.
          if (fileName != null)
          {
            var fileInfo = new CompanyFileInfo();
            fileInfo.Index = lastVehicle.Index;
            fileInfo.FileName = values.GetValue(hb.돢뎀(), (string)null);
            info.Files.Add(fileInfo);
          }
        }
        return info;
      }

      async Task<ReadResult> ReadAsync(string company, string user, int vehicle)
      {
        var url = hb.돢뎗();
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        query.Add(hb.돢돓(), vehicle.ToString());
        // The reply text is handed to ReadResult without any check here.
        return new ReadResult(await bjt.Get_UTF8Async(url + query));
      }

      async Task<ServiceInfo> GetServiceInfoAsync(string company, string user, int vehicle)
      {
        var url = hb.돢뎱();
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        query.Add(hb.돢돓(), vehicle.ToString());
        return new ServiceInfo(await bjt.Get_UTF8Async(url + query));
      }

      /// <summary>
      /// Returns the reply text as is, with no parsing or error check.
      /// </summary>
      async Task<string> GetVehicleDataAsync(string company, string user, int vehicle)
      {
        var url = hb.돢뎠();
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        query.Add(hb.돢돓(), vehicle.ToString());
        return await bjt.Get_UTF8Async(url + query);
      }

      /// <summary>
      /// Succeeds only when the reply equals one exact value, with no trimming. Any other reply is
      /// thrown with its text.
      /// </summary>
      async Task SendParameterAsync(string company, string user, int vehicle, string value)
      {
        var url = hb.돢덽();
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        query.Add(hb.돢돓(), vehicle.ToString());
        query.Add(hb.돢뎏(), value);
        var response = await bjt.Get_UTF8Async(url + query);
        if (response != hb.돏돚()) { throw new Exception($"{hb.돢돠()}{response}"); }
      }

      /// <summary>
      /// Same contract as SendParameterAsync, but it uses a different endpoint and a different
      /// error prefix.
      /// </summary>
      async Task SendAlternateParameterAsync(string company, string user, int vehicle, string value)
      {
        var url = hb.돢뎐();
        var query = new bbWebUrlParams();
        query.Add(hb.돔돦(), company);
        query.Add(hb.돢뎩(), user);
        query.Add(hb.돢돓(), vehicle.ToString());
        query.Add(hb.돢뎏(), value);
        var response = await bjt.Get_UTF8Async(url + query);
        if (response != hb.돏돚()) { throw new Exception($"{hb.돢돁()}{response}"); }
      }

      /// <summary>
      /// Holds the service settings for one vehicle. Its fields are set only by the constructor, so
      /// an instance never changes after parsing.
      /// </summary>
      public class ServiceInfo
      {
        readonly int _vehicle;
        readonly bool _enabled;
        readonly bool _debug;
        readonly string _user;
        readonly string _password;
        readonly string _ftpPassword;
        readonly string _pin;
        readonly int _refresh;
        readonly string _lastActivity;
        readonly string _folder;
        readonly string _value;

        public int Vehicle => _vehicle;
        public bool Enabled => _enabled;
        public bool Debug => _debug;
        public string User => _user;
        public string Password => _password;
        public string FTPPassword => _ftpPassword;
        public string PIN => _pin;
        public int Refresh => _refresh;
        public string LastActivity => _lastActivity;
        public string Folder => _folder;
        public string Value => _value;

        /// <summary>
        /// Each line carries a key prefix in its first 15 characters and the value from character
        /// 15 on. A 20-character line gives a 5-character value. Lines shorter than 15 characters
        /// throw. Lines whose prefix matches no key are ignored, and if a key repeats, the later
        /// line wins.
        /// </summary>
        public ServiceInfo(string data)
        {
          var script = new bbScript(data);
          while (!script.Eof)
          {
            var line = script.ReadLine(hb.돢돪());
            var value = line.Substring(15, line.Length - 15);
            if (line.StartsWith(hb.돢덼())) _vehicle = int.Parse(value);
            // Enabled and Debug are true only when the value exactly equals one marker string.
            // Anything else leaves them false.
            if (line.StartsWith(hb.돢덱())) _enabled = value == hb.돢뎎();
            if (line.StartsWith(hb.돢뎋())) _debug = value == hb.돢뎎();
            if (line.StartsWith(hb.돢돥())) _user = value;
            if (line.StartsWith(hb.돢돉())) _password = value;
            if (line.StartsWith(hb.돢돑())) _ftpPassword = value;
            if (line.StartsWith(hb.돢돈())) _pin = value;
            if (line.StartsWith(hb.돢뎦())) _refresh = int.Parse(value);
            if (line.StartsWith(hb.돢돩())) _lastActivity = value;
            if (line.StartsWith(hb.돢돚())) _folder = value;
            // This key takes the rest of the data into Value, so it has to come last. Any keyed
            // lines after it become part of Value instead of being parsed, and the loop ends
            // because the script is then at its end.
            if (line.StartsWith(hb.돢돦())) { _value = value; if (!script.Eof) _value = Value + Environment.NewLine + script.ReadToEnd(); }
          }
        }
      }
    }
  }
}
