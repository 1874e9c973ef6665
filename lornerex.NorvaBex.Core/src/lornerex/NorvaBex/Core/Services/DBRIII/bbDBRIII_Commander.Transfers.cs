/*
 * Moves tachograph data either through server APIs or by relaying smart-card traffic between a
 * PC/SC reader and the vehicle unit. The three API methods send any index at or above
 * DBR01_INDEX_START to tachographApi and lower indexes to cardApi. DBR_Write with separate data
 * frames a command and checks two replies in turn. The reader-based Download runs in a fixed
 * order: unlock and handshake, open the card and send its ATR, relay APDUs until the vehicle stops
 * asking, confirm the transfer, then send the final command.
 */
using PCSC;
using PCSC.Iso7816;
using System;
using System.Threading.Tasks;
using lornerex.NorvaBex.Interface;
using lornerex.NorvaBex.Interface.Configuration;
using lornerex.NorvaBex.Interface.DBRIII.Models;
using lornerex.NorvaBex.Interface.Reports.Models;
using System.Xml.Serialization;
using static lornerex.NorvaBex.Interface.Enums;
using lornerex.App;
using lornerex.App.SmartCard;
namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    /// <summary>
    /// Komunikátor s tachografem DBR-III.
    /// Komunikuje s API (Client / Server) nebo přes SmartCard (PC/SC) s terminálem tachografu.
    /// </summary>
    public partial class bbDBRIII_Commander
    {
        /// <summary>
        /// Sends the command, the data length formatted with a fixed format string, and the data as
        /// one write. The unit must echo the command in lowercase, so "AB" expects "ab". A second
        /// write and a prefix check on its reply follow. Either mismatch throws with the raw reply
        /// appended.
        /// </summary>
        public async Task DBR_Write(VehicleInfo vehicle, string command, string data)
        {
            int length = data.Length;
            await DBR_Write(vehicle, command + length.ToString(d.hb.덵덾()) + data);
            string reply = await DBR_Read(vehicle, 1, 100);
            if (reply != command.ToLowerInvariant())
                throw new Exception(d.hb.덵뎻() + reply);
            await DBR_Write(vehicle, d.hb.돀돛());
            reply = await DBR_Read(vehicle, 1, 100);
            if (!reply.StartsWith(d.hb.돏뎅()))
                throw new Exception(d.hb.덵뎻() + reply);
        }

        /// <summary>
        /// An index equal to DBR01_INDEX_START already counts as tachograph data. Only indexes
        /// below it go to the card API.
        /// </summary>
        public async Task<byte[]> Download(VehicleInfo vehicle, string server, string session, int index, string fileName)
        {
            if (index >= DBR01_INDEX_START)
                // Tachograf
                return await tachographApi.API_DownloadFile(server, session, index, fileName);
            else
                // Karta
                return await cardApi.API_DownloadFile(server, session, index, fileName);
        }

        /// <summary>
        /// Uses the same index split as Download, but writes data and returns nothing.
        /// </summary>
        public async Task Upload(VehicleInfo vehicle, string server, string session, int index, string data)
        {
            if (index >= DBR01_INDEX_START)
                // Tachograf
                await tachographApi.API_Write(server, session, index, data);
            else
                // Karta
                await cardApi.API_Write(server, session, index, data);
        }

        /// <summary>
        /// Uses the same index split, returning a ReadResult rather than raw file bytes.
        /// </summary>
        public async Task<ReadResult> Download(VehicleInfo vehicle, string server, string session, int index)
        {
            if (index >= DBR01_INDEX_START)
                // Tachograf
                return await tachographApi.API_Read(server, session, index);
            else
                // Karta
                return await cardApi.API_Read(server, session, index);
        }

        public async Task Download(bbDBRIIIVozidlo_ths vozidlo, string reader, DbrTypes.FinalCommand command)
        {
            VehicleInfo vehicleInfo;

            // The session is identified by the vehicle index plus the owning company's PIN and
            // server credentials.
            vehicleInfo = new VehicleInfo(vozidlo.Index, vozidlo.Firma.VehiclePIN, vozidlo.Firma.ServerUser, vozidlo.Firma.ServerPassword);

            progress.WriteMessage(d.hb.덵뎀(), ConsoleColor.White);
            await DBR_Unlock(vehicleInfo);
            await DBR_Write(vehicleInfo, d.hb.덵덶());
            string reply = await DBR_Read(vehicleInfo, 1, 100);
            // Every failure path in this method writes the same closing message that ends the
            // normal exchange before it throws.
            if (reply != d.hb.돀뎚())
            {
                await DBR_Write(vehicleInfo, d.hb.돀돛());
                throw new Exception(d.hb.덵덭() + reply + d.hb.덵뎍());
            };
            int PROTOCOL_T0_T1 = vozidlo.PROTOCOL_T0_T1;
            // A stored value of 0 selects T0, and any other value selects T1.
            SCardProtocol SC_PROTOCOL = (PROTOCOL_T0_T1 == 0) ? SCardProtocol.T0 : SCardProtocol.T1;
            progress.WriteMessage(d.hb.덵뎗() + reader + d.hb.돇돈() + SC_PROTOCOL.ToString(), ConsoleColor.White);
            using bbSmartCard card = new bbSmartCard(reader, SC_PROTOCOL);
            progress.WriteMessage(d.hb.덵뎱() + reader + d.hb.돛돡() + SC_PROTOCOL, ConsoleColor.White);
            progress.WriteMessage(d.hb.덵뎠(), ConsoleColor.White);
            progress.WriteDebug(d.hb.덵덽(), null, d.hb.돏(), ConsoleColor.DarkGray);
            // The card's ATR bytes are forwarded unchanged to the vehicle unit, which opens the
            // APDU exchange.
            var bs = card.GetAttribute(SCardAttribute.AtrString);
            progress.WriteDebug(d.hb.덵뎏() + bs.Length + d.hb.덵돠() + lornerex.App.bbString.ByteArrayToString(bs), null, d.hb.돏(), ConsoleColor.DarkGray);
            await DBR_Write(vehicleInfo, bs);
            progress.WriteDebug(d.hb.덵뎐(), null, d.hb.돏(), ConsoleColor.DarkGray);
            var apdu = await DBR_APDU_Read(vehicleInfo);
            // Each APDU from the vehicle goes to the card, and the card's response is written
            // back. The loop keeps relaying while the status matches the continue value and stops
            // at the first other status.
            while (apdu.Status() == d.hb.돀덵())
            {
                progress.WriteDebug(d.hb.덵돁() + apdu.ToHex(), null, d.hb.돏(), ConsoleColor.DarkGray);
                var response = DBR_APDU_Write(card, vozidlo, PROTOCOL_T0_T1, apdu);
                progress.WriteDebug(d.hb.덵뎶() + lornerex.App.bbString.ByteArrayToString(response) + d.hb.뎡뎋() + response.Length + d.hb.덵뎈(), null, d.hb.돏(), ConsoleColor.DarkGray);
                await DBR_Write(vehicleInfo, response);
                apdu = await DBR_APDU_Read(vehicleInfo);
            }
            // Once the loop ends, any status other than the expected finishing value aborts the
            // transfer.
            if (apdu.Status() != d.hb.돀뎴())
            {
                await DBR_Write(vehicleInfo, d.hb.돀돛());
                throw new Exception(d.hb.덵뎞() + apdu.Status());
            }
            progress.WriteMessage(d.hb.덵뎯(), ConsoleColor.White);
            await DBR_Write(vehicleInfo, d.hb.돀돛());
            reply = await DBR_Read(vehicleInfo, 1, 100);
            if (reply != d.hb.돀돔())
            {
                await DBR_Write(vehicleInfo, d.hb.돀돛());
                throw new Exception(d.hb.덵뎊() + apdu.Status());
            };
            // The final command is sent only after the closing reply matched. Its bytes come from
            // command.ToBytes().
            progress.WriteMessage(d.hb.덵뎸() + command.ToString(), ConsoleColor.White);
            await DBR_Write(vehicleInfo, command.ToBytes());
            reply = await DBR_Read(vehicleInfo, 1, 100);
            progress.WriteMessage(d.hb.덵뎕(), ConsoleColor.White);
        }
    }
}
