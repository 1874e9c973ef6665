/*
 * Sends commands to a vehicle over the DBR channel and reads its replies, checking each reply's
 * prefix and answering with acknowledgement writes where the exchange needs them. DBR_BeginCommand
 * records the command it writes in vehicle.LastCommand, and DBR_WaitAndReadWithTimeOut polls until
 * the server value differs from that record, so these two calls form a pair. The API section
 * queries the two company-info servers one after the other and stores a per-server state on the
 * firm object.
 */
using lornerex.App;
using lornerex.NorvaBex.Interface;
using System;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Services.DBRIII;
public partial class bbDBRIII_Commander
{
    #region [============================= Vehicle Commander =============================]

    /// <summary>
    /// Writes the command and requires the first reply's two leading characters to equal the
    /// lowercased command, so the check can pass only for two-character commands. It then writes an
    /// acknowledgement and requires a second reply starting with the expected prefix before
    /// returning the payload. Any reply shorter than two characters throws from Substring.
    /// </summary>
    private async Task<string> DBR_WaitAndRead(VehicleInfo vehicle, 
        string command)
    {
        await DBR_Write(vehicle, command);

        string string_rets = await DBR_Read(vehicle, 1, 100);

        if (string_rets.Substring(0, 2) != command.ToLowerInvariant())
        {
            throw new Exception(d.hb.덵뎻() + string_rets);
        }

        // GET Data
        string data = string_rets.Substring(2,
            string_rets.Length - 2); // remove 'ackn'

        // ACK
        await DBR_Write(vehicle, d.hb.돀돛());

        // WAIT OK
        string_rets = await DBR_Read(vehicle, 1, 100);

        if(!string_rets.StartsWith(d.hb.돏뎅()))
        {
            throw new Exception(d.hb.덵뎻() + string_rets);
        }    

        return data; // OK get data
    }

    /// <summary>
    /// Call DBR_BeginCommand first, or LastCommand may already differ and the first read is
    /// returned at once.
    /// </summary>
    public async Task<string> DBR_WaitAndReadWithTimeOut(VehicleInfo vehicle, 
        int timeOutSeconds,
        int delaySeconds)
    {
        DateTime timeOut = DateTime.UtcNow;
        timeOut = timeOut.AddSeconds(timeOutSeconds);
        ReadResult readResult = await DBR_Read(vehicle.ServerUser, 
            vehicle.ServerPassword, 
            vehicle.VehicleIndex);

        // Wait = old command
        while (readResult.Value == vehicle.LastCommand)
        {
            // The deadline is checked only after each delay, so the throw can come up to one full
            // delay after timeOutSeconds; a delaySeconds of 0 polls with no pause.
            await Task.Delay(1000*delaySeconds);

            if (DateTime.UtcNow > timeOut)
            {
                throw new Exception(d.hb.덵뎌());
            }

            readResult = await DBR_Read(vehicle.ServerUser, 
                vehicle.ServerPassword, 
                vehicle.VehicleIndex);
        }

        _reporter.WriteDebug(d.hb.덵뎒() + readResult.Value,
            null,
            d.hb.돏(),
            color: ConsoleColor.DarkGray);

        return readResult.Value; // OK get data
    }

    /// <summary>
    /// Replies that start with the end prefix are returned whole; every other reply must carry the
    /// expected prefix and be at least four characters long.
    /// </summary>
    public async Task<CommandReply> DBR_WaitAndReadAsync(VehicleInfo vehicle)
    {
        string response = await DBR_Read(vehicle, 1, 100);

        if (response.Length < 2)
        {
            throw new Exception(d.hb.덵덲() + response);
        }

        // END
        if (response.StartsWith(d.hb.돀뎴()))
        {
            return new CommandReply(response);
        }

        // GNA
        if (!response.StartsWith(d.hb.돀덵()))
        {
            throw new Exception(d.hb.덵뎁() + response);
        }
        if (response.Length < 4)
        {
            throw new Exception(d.hb.덵돧() + response);
        }

        // For "xxyy1234", header is "xx", subCommand is "yy" and data is "1234".
        string header = response.Substring(0, 2);
        string subCommand = response.Substring(2, 2);
        string data = response.Substring(4, response.Length - 4);

        // A matching sub-command means more data follows: the method acknowledges, calls itself
        // for the next reply and appends that data, so a chain of such replies is joined in
        // arrival order.
        if (subCommand == d.hb.덵뎉())
        {
            await DBR_Write(vehicle, d.hb.돀돛());

            CommandReply calibReadResult = await DBR_WaitAndReadAsync(vehicle);
            // The continued reply must report the same command prefix, otherwise the whole read
            // fails.
            if (calibReadResult.Command() != d.hb.돀덵())
            {
                throw new Exception(d.hb.덵돜() + calibReadResult.Command());
            }
            
            data += calibReadResult.Data(); // enhance return string
        }
        
        return new CommandReply(header, data);
    }

    public async Task DBR_SendPIN(VehicleInfo vehicle)
    {
        _reporter.WriteMessage(d.hb.덵돘(), ConsoleColor.White);

        // The PIN is appended directly to the prefix, and the reply must start with the same
        // prefix that DBR_WaitAndRead checks after its acknowledgement.
        await DBR_Write(vehicle, d.hb.돎뎰() + vehicle.VehiclePIN);

        string response = await DBR_Read(vehicle, 10, 100);

        if (!response.StartsWith(d.hb.돏뎅()))
        {
            throw new Exception(d.hb.덵돕() + response);
        }
    }

    public async Task DBR_BeginCommand(VehicleInfo vehicle, 
        string command)
    {
        _reporter
            .WriteDebug(d.hb.덵돍() + command,
            null,
            d.hb.돏(),
            color : ConsoleColor.DarkGray);

        // LastCommand is set only after the write completes, so a failed write leaves the previous
        // command recorded.
        await DBR_Write(vehicle.ServerUser,
            vehicle.ServerPassword,
            vehicle.VehicleIndex,
            command);
        vehicle.LastCommand = command;
    }

	public async Task DBR_SendCommandOnly(VehicleInfo vehicle,
        byte[] bytes)
	{
        string byteString = bbString.ByteArrayToString(bytes);

        // Vehicles with an index at or above DBR01_INDEX_START get the hex string with no length
        // field.
        if (vehicle.VehicleIndex >= DBR01_INDEX_START)
        {
            await DBR_Write(vehicle, d.hb.덵뎷() + byteString);
            return;
        }

        // The warning does not stop the send; the longer payload is still written.
        if (bytes.Length > 140)
        {
            // 140 is .net remoting size
            _reporter.WriteWarning(d.hb.덵돊(), 
                color: ConsoleColor.Yellow);
        }

        // The byte count (not the hex string length) is formatted with the given format string and
        // placed before the data.
        await DBR_Write(vehicle, d.hb.돎돋() + bytes.Length.ToString(d.hb.돎뎊()) + byteString);
	}

    #endregion

    #region [============================= Server Connection API =============================]

    /// <summary>
    /// Each server is queried in its own try block, so a failure on DBR_00 still lets DBR_01 be
    /// read; a failed server leaves its Info slot null.
    /// </summary>
    public async Task<bbDBRIII_CompanyInfos> API_GetCompanyInfoAsync(bbDBRIIIFirma_ths firma, 
        bool getUserFirms = false)
    {
        bbDBRIII_CompanyInfos infos = new();

        // [============================= Read company info from DBR_00 Server ]

        try
        {
            infos.Info00 = await _dbr00Api.API_GetCompanyInfo(firma.ServerUser,
                firma.ServerPassword,
                getUserFirms);

            firma.DBR00 = bbDBRIIIServerState.OK;
        }
        catch (Exception ex)
        {
            infos.Info00 = null;

            // The error is logged only while the previous state is OFF or UNK, so later failures
            // after ERR, ACC or PASS are not logged again.
            if (firma.DBR00 == bbDBRIIIServerState.OFF || 
                firma.DBR00 == bbDBRIIIServerState.UNK)
            {
                _reporter.WriteError(d.hb.덵뎢() + ex.Message, d.hb.돏(), color: ConsoleColor.Red);
            }

            // The message checks run in order and the first match sets the state; an unmatched
            // message becomes ERR.
            if (ex.Message.Contains(d.hb.덵뎬()))
            {
                firma.DBR00 = bbDBRIIIServerState.ACC;
            }
            else if (ex.Message.Contains(d.hb.덵뎖()))
            {
                firma.DBR00 = bbDBRIIIServerState.PASS;
            }
            else
            {
                firma.DBR00 = bbDBRIIIServerState.ERR;
            }
        }

        // [============================= Read company info from DBR_01 Server ]

        try
        {
            infos.Info01 = await _dbr01Api.API_GetCompanyInfo(firma.ServerUser,
                firma.ServerPassword,
                getUserFirms);

            firma.DBR01 = bbDBRIIIServerState.OK;
        }
        catch (Exception ex)
        {
            infos.Info01 = null;

            if (firma.DBR01 == bbDBRIIIServerState.OFF ||
                firma.DBR01 == bbDBRIIIServerState.UNK)
            {
                _reporter.WriteError(d.hb.덵덯() + ex.Message,
                    d.hb.돏(), 
                    color: ConsoleColor.Red);
            }

            if (ex.Message.Contains(d.hb.덵뎬()))
            {
                firma.DBR01 = bbDBRIIIServerState.ACC;
            }
            else if (ex.Message.Contains(d.hb.덵뎖()))
            {
                firma.DBR01 = bbDBRIIIServerState.PASS;
            }
            else
            {
                firma.DBR01 = bbDBRIIIServerState.ERR;
            }
        }

        return infos;
    }

    #endregion

}
